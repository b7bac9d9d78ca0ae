/*
 * A bed adds itself to the BedManager, reads its spawn point and the current location temperature,
 * and enables its collider and use area once its parent building is placed. Sleeping always makes
 * this bed the respawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bed : MonoBehaviour
{
    private BedManager bedmanager;
    private DayCicle daycycle;

    public building build;

    public int CurrTemperature;
    public bool IsMain;

    private Transform Spawn;

    void Start()
    {
       bedmanager = FindObjectOfType<BedManager>();
       daycycle = FindObjectOfType<DayCicle>();

       bedmanager.beds.Add(GetComponent<bed>());
       build = transform.parent.GetComponent<building>();

       // The spawn point is the parent's second child.
       Spawn = transform.parent.GetChild(1).GetComponent<Transform>();
       CurrTemperature = FindObjectOfType<Temperature>().LocationTemp;

        StartCoroutine(CheckBuild());
    }

    IEnumerator CheckBuild()
    {
        while(!build.IsBuild)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = true;
        }else if (GetComponent<SphereCollider>())
        {
            GetComponent<SphereCollider>().enabled = true;
        }

        GetComponent<useArea>().enabled = true;
    }

    public void Sleep()
    {
        bedmanager.SetSpawn(Spawn);
        IsMain = true;

        // A TimeOfDay above 0.5 counts as a time to sleep and resets it to 0.1; for example, 0.7
        // becomes 0.1. Otherwise an error says that sleeping is allowed only at night.
        if(daycycle.TimeOfDay > 0.5f)
        {
            daycycle.TimeOfDay = 0.1f;
        }
        else
        {
            bedmanager.DontSleep();
        }
    }
}
