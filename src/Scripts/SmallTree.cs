/*
 * Grows a placed sapling into a full tree. Once building reports the sapling placed, Update starts
 * a timer of TimeToBoost seconds and clears the flag so the timer starts once. When the timer
 * ends, a tree is spawned at the same spot under TreeParent with a random yaw from 0 to 180
 * degrees, and the sapling is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallTree : MonoBehaviour
{
    public string CloneName;
    public GameObject TreePrefab;

    private building build;

    public Transform TreeParent;

    public int TimeToBoost = 300;

    void Awake()
    {
        build = GetComponent<building>();
    }

    void Boost()
    {
        GameObject clone = Instantiate(TreePrefab, transform.position, Quaternion.identity);

        float angle = UnityEngine.Random.Range(0, 180);
        Quaternion rot = new Quaternion();
        rot.eulerAngles = new Vector3(0, angle, 0);
        clone.transform.rotation = rot;
        clone.transform.parent = TreeParent;
        Destroy(gameObject);
    }

    void Update()
    {
        if(build.IsBuild)
        {
            StartCoroutine(WaitToBoost());
            build.IsBuild = false;
        }
    }

    IEnumerator WaitToBoost()
    {
        yield return new WaitForSeconds(TimeToBoost);
        Boost();
    }
}
