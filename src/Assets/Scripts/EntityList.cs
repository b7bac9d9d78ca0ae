/*
 * Parallel lists of entity prefabs and display names, indexed together.
 */
using UnityEngine;

public class EntityList : MonoBehaviour
{
    public GameObject[] Entity;
    public string[] EntiryNames;
}
