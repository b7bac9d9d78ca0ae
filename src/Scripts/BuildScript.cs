/*
 * Places and removes buildings from the player's view. SelectBuild arms a prefab and the count of
 * the equipped item, and Update calls Build every frame. Build raycasts from the camera, keeps a
 * preview instance at the hit point, colours it by the building's overlap flag and places it on
 * click, spending one item. Holding the delete key on a destroyable building fills a progress bar,
 * then refunds its item and destroys it. Alt locks the preview in place, and the arrow keys shift
 * it by whole units.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildScript : MonoBehaviour
{
    [SerializeField] private Buildings buildings;
    [SerializeField] private Inventory inven;
    [SerializeField] private Hands hands;
    /// <summary>
    /// Number of the selected item still available for placing. Each placement subtracts one, and
    /// reaching zero ends the selection.
    /// </summary>
    private int _countitem;
    private int _SelectedIdInven;

    [SerializeField] private GameObject SelectableObject;
    [SerializeField] private GameObject BuildObject;
    /// <summary>
    /// Y position for the preview. It is recomputed from each new hit point and reused when the
    /// arrow keys move the preview.
    /// </summary>
    private float _heightObject;

    /// <summary>
    /// _Building is set while a building is selected. _LockView freezes the preview at HitPoint so
    /// the camera can look away.
    /// </summary>
    private bool _Building;
    private bool _LockView;

    /// <summary>
    /// True only during a placement call. buildItem reads it when disabled to decide whether to
    /// cancel the selection.
    /// </summary>
    public bool _IsBuilding;

    [SerializeField] private Material GreenMat;
    [SerializeField] private Material RedMat;

    [SerializeField] private KeyCode DeleteBuild;

    [SerializeField] private Slider ProggresSlider;
    [SerializeField] private Text BuildingHealth;
    [SerializeField] private GameObject PanelProggres;
    [SerializeField] private GameObject InfoPanel;
    [SerializeField] private GameObject InputPanel;

    /// <summary>
    /// _TimeToDelete is the removal progress shown in the slider. _TimeToReload counts the time the
    /// key is released before that progress is cleared.
    /// </summary>
    private float _TimeToDelete;
    private float _TimeToReload;

    public Transform Parent;
    /// <summary>
    /// Last surface point hit while unlocked, used as the anchor while the view is locked.
    /// </summary>
    private Vector3 HitPoint;

    /// <summary>
    /// Offsets in world units added to the preview position. The arrow keys keep them within -7..7,
    /// and Alt or a new selection resets them.
    /// </summary>
    float _zpos;
    float _xpos;

    Camera MainCamera;

    void Start()
    {
        MainCamera = Camera.main;
    }

    /// <summary>
    /// Only an equipped item that is not AlwaysEquip supplies a count; otherwise _countitem stays
    /// 0. The preview itself is created later by Build.
    /// </summary>
    public void SelectBuild(int id, int idinven)
    {
        SetDefoultSettings(false);

        _countitem = 0;
        _SelectedIdInven = idinven;

        SelectableObject = buildings.buildings[id];

        for (int i = 0; i < inven.item.Count; i++)
        {
            if (inven.item[i].id == idinven)
            {
                if(inven.item[i].Equiped && !inven.item[i].AlwaysEquip)
                {
                    _countitem = inven.item[i].countItem;
                }
            }
        }
        _Building = true;
    }

    public void UnSelectBuild()
    {
        SetDefoultSettings(true);

        _countitem = 0;

        SelectableObject = null;
        _Building = false;

        _SelectedIdInven = 0;

        Destroy(BuildObject);
    }

    /// <summary>
    /// Passing true hides the info and input panels and passing false shows them. Both paths unlock
    /// the view and zero the offsets.
    /// </summary>
    private void SetDefoultSettings(bool disablePanels)
    {
        if (disablePanels)
        {
            if(InfoPanel != null)
            {
                InfoPanel.SetActive(false);
            }

            if (InputPanel != null)
            {
                InputPanel.SetActive(false);
            }
        }
        else
        {
            if (InfoPanel != null)
            {
                InfoPanel.SetActive(true);
            }

            if (InputPanel != null)
            {
                InputPanel.SetActive(true);
            }
        }


        _LockView = false;
        _zpos = 0;
        _xpos = 0;
    }

    void Update()
    {
        if (Input.GetKey(DeleteBuild))
        {
            DeleteingBuild();
        }
        else
        {
            // Time spent not holding the key adds up. Once it passes one second, the panel hides
            // and removal progress restarts, so short releases keep the progress.
            _TimeToReload += 1 * Time.deltaTime;

            if(_TimeToReload > 1)
            {
                PanelProggres.SetActive(false);

                ProggresSlider.value = 0;
                _TimeToDelete = 0;
                _TimeToReload = 0;
            }
        }

        Build();
    }

    void DeleteingBuild()
    {
        RaycastHit hit;

        // Ray through the screen centre, reaching 2.5 units. When it hits nothing, the progress
        // panel is hidden.
        if (Physics.Raycast(MainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2)), out hit, 2.5f))
        {
            if (hit.collider.GetComponent<building>())
            {
                building build;


                build = hit.collider.GetComponent<building>();

                if (!build.CanDestroy)
                    return;

                PanelProggres.SetActive(true);

                // Progress grows by 10 per second of holding, so the threshold of 50 takes about 5
                // seconds. A building with CanDestroy off leaves the progress unchanged.
                _TimeToDelete += 10 * Time.deltaTime;
                ProggresSlider.value = _TimeToDelete;
                BuildingHealth.text = "HEALTH:" + build.Health;

                if(_TimeToDelete > 50)
                {
                    _TimeToDelete = 0;
                    ProggresSlider.value = 0;

                    build = hit.collider.GetComponent<building>();
                    // Every prefab child whose Item id equals the building's ItemID adds one item,
                    // so two matching prefabs would refund two.
                    for (int i = 0; i < inven.PrefabsParent.transform.childCount; i++)
                    {
                        if(inven.PrefabsParent.transform.GetChild(i).GetComponent<Item>().id == build.ItemID)
                        {
                            inven.AddItem(inven.PrefabsParent.transform.GetChild(i).GetComponent<Item>(), true, 1);
                        }
                    }

                    if(build.tag == "Chest")
                    {
                        build.transform.GetChild(1).GetComponent<Create>().DeleteChest();
                    }
                    Destroy(hit.collider.gameObject);
                }
            }
        }
        else
        {
            PanelProggres.SetActive(false);
        }
    }

    void Build()
    {
        RaycastHit hit;
        if (_Building)
        {
            if (!Inventory.AnotherPanelOpen)
            {
                if (SelectableObject != null)
                {
                    // Ray straight ahead from the camera, up to 7 units. Hits on the player are
                    // ignored.
                    if (Physics.Raycast(MainCamera.transform.position, MainCamera.transform.forward, out hit, 7))
                    {
                        if (hit.collider.tag != "Player" && !_LockView)
                        {
                            HitPoint = hit.point;

                            if (BuildObject != null)
                            {
                                RotatePos(hit.point);
                            }

                            if (BuildObject == null)
                            {
                                if (SelectableObject != null)
                                {
                                    // The first frame with a hit creates the preview under Parent.
                                    // Its box collider becomes a trigger and its rigidbody
                                    // kinematic, so it overlaps things without pushing them while
                                    // building records what it touches.
                                    BuildObject = Instantiate(SelectableObject, Vector3.zero, Quaternion.identity);
                                    BuildObject.transform.parent = Parent;

                                    if (BuildObject.GetComponent<BoxCollider>())
                                    {
                                        BuildObject.GetComponent<BoxCollider>().isTrigger = true;
                                    }
                                    if (BuildObject.GetComponent<Rigidbody>())
                                    {
                                        BuildObject.GetComponent<Rigidbody>().isKinematic = true;
                                    }
                                }
                            }
                            else if(hit.collider.gameObject != BuildObject)
                            {
                                // Half the world height above the hit point. For example, a
                                // one-unit mesh scaled 2 on y hitting ground at y 0.5 gets y 1.5,
                                // which rests its bottom on the surface.
                                _heightObject = BuildObject.transform.lossyScale.y / 2 + hit.point.y;
                                if (!_LockView)
                                {
                                    if (!BuildObject.GetComponent<building>().FreeBuild)
                                    {
                                        // Grid mode truncates to whole units before adding the
                                        // offsets. A hit x of 3.7 gives 3 and -3.7 gives -3, so
                                        // both sides snap toward zero.
                                        BuildObject.transform.position = new Vector3((int)hit.point.x + _xpos, _heightObject, (int)hit.point.z + _zpos);
                                    }
                                    else if(BuildObject.GetComponent<building>().FreeBuild)
                                    {
                                        BuildObject.transform.position = new Vector3(hit.point.x + _xpos, _heightObject, hit.point.z + _zpos);
                                    }
                                }
                                SelectColor();
                                if (!BuildObject.GetComponent<building>().StuckInObject)
                                {
                                    BuildObject.transform.GetChild(0).GetComponent<MeshRenderer>().material = GreenMat;

                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        if (!BuildObject.GetComponent<building>().StuckInObject)
                                        {
                                            building();
                                        }
                                    }
                                }
                            }
                            else if(hit.collider.gameObject == BuildObject)
                            {
                                SelectColor();
                                if (!BuildObject.GetComponent<building>().StuckInObject)
                                {
                                    BuildObject.transform.GetChild(0).GetComponent<MeshRenderer>().material = GreenMat;

                                    if (Input.GetMouseButtonDown(0))
                                    {
                                        if (!BuildObject.GetComponent<building>().StuckInObject)
                                        {
                                            building();
                                        }
                                    }
                                }
                            }
                            SelectColor();
                        }
                        else
                        {
                            // While locked, new hit points are ignored and the preview stays
                            // anchored at HitPoint. Rotation, offsets and clicking still work.
                            if (_LockView)
                            {
                                if (BuildObject != null)
                                {
                                    RotatePos(HitPoint);

                                    if (Input.GetMouseButtonDown(0) && !BuildObject.GetComponent<building>().StuckInObject)
                                        building();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void building()
    {
        BuildObject.GetComponent<building>().Build();
        // _IsBuilding stays true while the hands are cleared. A buildItem disabled during that
        // call then skips UnSelectBuild, which would destroy the object just placed.
        _IsBuilding = true;

        for (int i = 0; i < inven.item.Count; i++)
        {
            if (inven.item[i].id == _SelectedIdInven)
            {
                if (inven.item[i].Equiped && !inven.item[i].AlwaysEquip)
                {
                    // The slot decremented is the child at the same index i as the inventory list
                    // entry, so the two orders must match.
                    inven.inventory.transform.GetChild(0).GetChild(i).GetComponent<currentItem>().Remove(1);
                    _countitem--;
                    BuildObject.GetComponent<building>().IsBuild = true;
                    // With the last item used, the selection and panels are cleared. _Building
                    // stays set, but Build does nothing while SelectableObject is null.
                    if (_countitem <= 0)
                    {
                        hands.DeleteAllinHands();
                        SelectableObject = null;
                        _IsBuilding = false;
                        SetDefoultSettings(true);
                    }
                    break;
                }
            }
        }

        // Dropping the reference keeps the placed object in the scene. While a selection remains,
        // the next frame instantiates a new preview.
        BuildObject = null;
        _IsBuilding = false;
        _heightObject = 0;
    }

    /// <summary>
    /// Runs each frame while a preview exists. Q and E turn it by 90 degrees, Alt toggles the lock
    /// and resets the offsets, and one arrow key per frame shifts it by a unit and repositions it
    /// at once.
    /// </summary>
    void RotatePos(Vector3 hit)
    {
        InfoPanel.transform.GetChild(0).GetComponent<Text>().text = "X:" + _xpos.ToString("0");
        InfoPanel.transform.GetChild(1).GetComponent<Text>().text = "Z:" + _zpos.ToString("0");

        if (Input.GetKeyDown(KeyCode.Q))
        {
            BuildObject.transform.Rotate(new Vector3(0, -90, 0));
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            BuildObject.transform.Rotate(new Vector3(0, 90, 0));
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            _LockView = !_LockView;
            _zpos = 0;
            _xpos = 0;
        }
        // Left and right change z, and up and down change x. For example, eight presses of left
        // leave _zpos at 7.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _zpos += 1;
            if (_zpos > 7)
            {
                _zpos = 7;
            }
            TransformBuildObjectPos(hit);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            _zpos -= 1;
            if (_zpos < -7)
            {
                _zpos = -7;
            }
            TransformBuildObjectPos(hit);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            _xpos -= 1;
            if (_xpos < -7)
            {
                _xpos = -7;
            }
            TransformBuildObjectPos(hit);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            _xpos += 1;
            if (_xpos > 7)
            {
                _xpos = 7;
            }
            TransformBuildObjectPos(hit);
        }



        SelectColor();
    }

    /// <summary>
    /// Uses the same snapping as Build, but from the given point and with the height last computed
    /// there.
    /// </summary>
    void TransformBuildObjectPos(Vector3 hit)
    {
        if (!BuildObject.GetComponent<building>().FreeBuild)
        {
            BuildObject.transform.position = new Vector3((int)hit.x + _xpos, _heightObject, (int)hit.z + _zpos);
        }
        else if (BuildObject.GetComponent<building>().FreeBuild)
        {
            BuildObject.transform.position = new Vector3(hit.x + _xpos, _heightObject, hit.z + _zpos);
        }
    }

    /// <summary>
    /// Sets red while the building reports an overlap and green otherwise. Does nothing when there
    /// is no preview.
    /// </summary>
    void SelectColor()
    {
        if (BuildObject == null)
        {
            return;
        }

        if (BuildObject.GetComponent<building>().StuckInObject)
        {
            BuildObject.transform.GetChild(0).GetComponent<MeshRenderer>().material = RedMat;
        }
        else if (!BuildObject.GetComponent<building>().StuckInObject)
        {
            BuildObject.transform.GetChild(0).GetComponent<MeshRenderer>().material = GreenMat;
        }
    }
}
