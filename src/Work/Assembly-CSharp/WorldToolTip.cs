/*
 * Shows prompts for whatever the player looks at and handles the use key. A coroutine casts a ray
 * from the screen centre, reaching up to 3 units, every 0.1 seconds. A collider with an Item shows
 * its name, description and icon; a collider tagged Chest shows the chest prompt and remembers its
 * Create; a useArea shows its name. Update reads the flags the coroutine set: when UseKeycode is
 * pressed, it opens the remembered chest or invokes the area's event. The key therefore acts on
 * the target from the last check, which can be up to 0.1 seconds old.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WorldToolTip : MonoBehaviour
{
    [SerializeField]
    GameObject ToolTipGameObject;
    Text ItemNameText;
    Text ItemDescText;
    Image ItemImg;
    [SerializeField]
    GameObject ChestToolTip;

    //Interactible
    [SerializeField]
    Text UseNameText;
    [SerializeField]
    GameObject usePanel;
    Item item;
    bool Chest;
    bool Interactible;
    Create chestObject;
    useArea area;
    [SerializeField]
    KeyCode UseKeycode;
    void Awake()
    {
        // The tooltip's children 0, 1 and 2 have to be the name Text, the description Text and the
        // icon Image, in that order.
        ItemNameText = ToolTipGameObject.transform.GetChild(0).GetComponent<Text>();
        ItemDescText = ToolTipGameObject.transform.GetChild(1).GetComponent<Text>();
        ItemImg = ToolTipGameObject.transform.GetChild(2).GetComponent<Image>();
        StartCoroutine(ShowToolTip());
    }
    IEnumerator ShowToolTip()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            RaycastHit hit;
            // On a miss, every prompt is hidden and both flags are cleared, so pressing the use
            // key does nothing.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)), out hit, 3f))
            {
                if (hit.collider.GetComponent<Item>())
                {
                    item = hit.collider.GetComponent<Item>();
                    ToolTipGameObject.SetActive(true);
                    ItemNameText.text = item.nameItem;
                    ItemDescText.text = item.descItem;
                    ItemImg.sprite = item.Icon;
                }
                else
                {
                    ToolTipGameObject.SetActive(false);
                }
                if (hit.collider.tag == "Chest")
                {
                    Chest = true;
                    // The Create component is read from the chest's child at index 1, not from the
                    // collider's own object.
                    chestObject = hit.collider.transform.GetChild(1).GetComponent<Create>();
                    ChestToolTip.SetActive(true);
                }
                else
                {
                    Chest = false;
                    ChestToolTip.SetActive(false);
                }
                if (hit.collider.GetComponent<useArea>())
                {
                    Interactible = true;
                    area = hit.collider.GetComponent<useArea>();
                    usePanel.SetActive(true);
                    UseNameText.text = area.AreaName;
                }
                else
                {
                    usePanel.SetActive(false);
                    Interactible = false;
                }
            }
            else
            {
                Chest = false;
                ChestToolTip.SetActive(false);
                ToolTipGameObject.SetActive(false);
                usePanel.SetActive(false);
                Interactible = false;
            }
        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(UseKeycode))
        {
            if (Chest)
            {
                chestObject.OpenCreate();
            }
            // The two checks are independent, so a Chest-tagged collider that also has a useArea
            // triggers both actions on one key press.
            if (Interactible)
            {
                area.AreaEvent.Invoke();
            }
        }
    }
}
