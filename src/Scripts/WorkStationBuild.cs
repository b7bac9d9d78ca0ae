/*
 * Keeps a workstation's sphere collider and use area disabled until the parent building is placed.
 * It checks every half second, then enables both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkStationBuild : MonoBehaviour
{
    building build;
    void Start()
    {
        build = transform.parent.GetComponent<building>();

        StartCoroutine(CheckBuild());
    }

    IEnumerator CheckBuild()
    {
        while (!build.IsBuild)
        {
            yield return new WaitForSeconds(0.5f);
        }

        GetComponent<SphereCollider>().enabled = true;

        GetComponent<useArea>().enabled = true;
    }
}
