/*
 * Culls distant scenery by activating or deactivating objects according to their distance from the
 * player. A coroutine started in Awake loops forever: each cycle checks every child of the prop
 * groups, then the buildings, then the trees. Waits between the stages spread the work over time.
 * seeDistance, which the graphics menu can set, is the radius in world units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeeDistance : MonoBehaviour
{
    /// <summary>
    /// The radius stays at 25 until Quality.TreeDistance changes it.
    /// </summary>
    public int seeDistance = 25;
    public PropParent[] PropsParents;
    public Transform BuildingsParent;
    public Transform TreeParent;
    private void Awake()
    {
        // The coroutine runs until its first yield straight away, so the player lookup below
        // happens during Awake.
        StartCoroutine(CheckDistance());
    }
    IEnumerator CheckDistance()
    {
        // The player is looked up only once, so an object tagged Player must already exist.
        Transform PlayerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        while (true)
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < PropsParents.Length; i++)
            {
                for (int b = 0; b < PropsParents[i].PropGroup.Length; b++)
                {
                    int PropCount = PropsParents[i].PropGroup[b].childCount;
                    for (int p = 0; p < PropCount; p++)
                    {                       
                        // If the group's child count changed during the pass, the rest of that
                        // group is skipped until the next cycle, so indices taken earlier are not
                        // used on a changed list.
                        if (PropsParents[i].PropGroup[b].childCount != PropCount)
                        {
                            break;
                        }
                        if (PropsParents[i].PropGroup[b].GetChild(p)!=null)
                        {                  
                            if (Vector3.Distance(PropsParents[i].PropGroup[b].GetChild(p).transform.position, PlayerTransform.position) > seeDistance)
                            {
                                PropsParents[i].PropGroup[b].GetChild(p).gameObject.SetActive(false);                               
                            }
                            else
                            {
                                PropsParents[i].PropGroup[b].GetChild(p).gameObject.SetActive(true);                              
                            }
                         }                                                                     
                     }
                 }
             }
         yield return new WaitForSeconds(1f);
            for (int i = 0; i < BuildingsParent.childCount; i++)
            {
                int BuildingCount = BuildingsParent.childCount;
                if (BuildingsParent.childCount != BuildingCount)
                {
                    break;
                }
                if (BuildingsParent.GetChild(i) != null)
                {
                    if (Vector3.Distance(BuildingsParent.GetChild(i).transform.position, PlayerTransform.position) > seeDistance)
                    {
                        // An out-of-range building keeps child 0 active and hides the others from
                        // index 1; an in-range building shows every child.
                        for (int p = 1; p < BuildingsParent.GetChild(i).transform.childCount; p++)
                        {
                            BuildingsParent.GetChild(i).GetChild(p).gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        for (int p = 0; p < BuildingsParent.GetChild(i).transform.childCount; p++)
                        {
                            BuildingsParent.GetChild(i).GetChild(p).gameObject.SetActive(true);
                        }
                    }
                }
            }
          // The tree count is taken once, so the break below stops the pass if trees are added or
          // removed mid-loop.
          int TreeCount = TreeParent.childCount;
            for (int i = 0; i < TreeCount; i++)
            {
                if (TreeParent.childCount != TreeCount)
                {
                    break;
                }              
                if (TreeParent.GetChild(i) != null)
                {
                    if (Vector3.Distance(TreeParent.GetChild(i).transform.position, PlayerTransform.position) > seeDistance)
                    {
                        TreeParent.GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        TreeParent.GetChild(i).gameObject.SetActive(true);
                    }
                }
                // Pauses 0.3 s at i = 0, 500, 1000 and so on, so a large tree set is spread across
                // many frames.
                if (i%500==0)
                {
                    yield return new WaitForSeconds(0.3f);
                }
            }
         yield return new WaitForSeconds(1f);
        }
    }
}
