/*
 * Attached to every placeable building. While the building is a preview, its trigger collects
 * overlapping objects, and StuckCheck turns them into the StuckInObject flag that BuildScript uses
 * for colour and placement. Build turns the preview into a solid object, enables its child
 * colliders and starts any plant growth. A health loop destroys the object once Health drops to
 * zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class building : MonoBehaviour
{
    public int id;
    public int Health;
    public int ItemID;
    public bool CanDestroy = true;
    public string AllowTag;
    public bool KinematicOff;
    public bool DisableMainCollider;
    public bool FreeBuild;
    public bool AllowSameTags;
    /// <summary>
    /// Objects currently inside the trigger. The list fills while the preview's collider is a
    /// trigger.
    /// </summary>
    public List<GameObject> InGameObjects;

    [HideInInspector] public bool IsBuild;
    public bool StuckInObject;

    [HideInInspector] public Plant plant;
    void Start()
    {
        InGameObjects = new List<GameObject>();

        StartCoroutine(HealthCheck());
        StartCoroutine(StuckCheck());

        plant = GetComponent<Plant>();
    }

    /// <summary>
    /// Makes the main box collider solid and hides the preview mesh on the first child. The main
    /// collider is switched off again if DisableMainCollider is set.
    /// </summary>
    public void Build()
    {
        var col = GetComponent<BoxCollider>();
        col.enabled = true;
        col.isTrigger = false;

        transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;

        if(!GetComponent<BuildingSave>())
        {
            gameObject.AddComponent<BuildingSave>();
        }
        
        if(DisableMainCollider)
        {
            col.enabled = false;
        }

        // Starts at 1 to skip the preview mesh child and reaches only children and grandchildren.
        // Colliders deeper down are left as they are.
        for (int i = 1; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).GetComponent<BoxCollider>())
                transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;

            if (transform.GetChild(i).GetComponent<SphereCollider>())
                transform.GetChild(i).GetComponent<SphereCollider>().enabled = true;

            if (transform.GetChild(i).tag == "IgnoreRaycast")
            {
                transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            }

            if (transform.GetChild(i).childCount != 0)
            {
                for (int c = 0; c < transform.GetChild(i).childCount; c++)
                {
                    if (transform.GetChild(i).GetChild(c).GetComponent<BoxCollider>())
                        transform.GetChild(i).GetChild(c).GetComponent<BoxCollider>().enabled = true;

                    if (transform.GetChild(i).GetChild(c).GetComponent<SphereCollider>())
                        transform.GetChild(i).GetChild(c).GetComponent<SphereCollider>().enabled = true;

                    if (transform.GetChild(i).GetChild(c).tag == "IgnoreRaycast")
                    {
                        transform.GetChild(i).GetChild(c).gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                    }
                }
            }
        }
        gameObject.layer = LayerMask.GetMask("Defoult");
        IsBuild = true;
        if (GetComponent<Plant>())
        {
            GetComponent<Plant>().StartGrowth();
        }
    }

    /// <summary>
    /// Objects tagged Trigger or IgnoreRaycast never count as overlaps.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Trigger" && other.tag != "IgnoreRaycast")
        {
            InGameObjects.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        for (int i = 0; i < InGameObjects.Count; i++)
        {
            if (InGameObjects[i] == collision.gameObject)
            {
                InGameObjects.RemoveAt(i);
            }
        }
    }


    /// <summary>
    /// Every 0.1 seconds until the building is placed, any overlapping object whose tag is not
    /// AllowTag marks it stuck, unless AllowSameTags is on and the tags match. For example, with
    /// AllowTag Ground and overlaps tagged Ground and Wall, the Wall makes it stuck. After
    /// placement the flag keeps its last value.
    /// </summary>
    IEnumerator StuckCheck()
    {  
        while (!IsBuild)
        {
            yield return new WaitForSeconds(0.1f);

            var stuck = false;
            for (int i = 0; i < InGameObjects.Count; i++)
            {
                var sameTag = false;
                if (AllowSameTags)
                {
                    if(InGameObjects[i].tag == gameObject.tag)
                    {
                        sameTag = true;
                    }
                }
                if (InGameObjects[i].tag != AllowTag && !sameTag)
                {
                    stuck = true;
                }
            }

            StuckInObject = stuck;
        }
    }

    /// <summary>
    /// Checks every 0.1 seconds for the object's whole life. At zero health or below, a chest first
    /// removes its contents through its second child, and then the object is destroyed.
    /// </summary>
    IEnumerator HealthCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (Health <= 0)
            {
                if(gameObject.tag == "Chest")
                {
                   transform.GetChild(1).GetComponent<Create>().DeleteChest();
                }
                Destroy(gameObject);
            }
        }
    }
}
