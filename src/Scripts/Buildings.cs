/*
 * Holds the building prefabs that BuildScript.SelectBuild picks by index.
 */
using UnityEngine;

public class Buildings : MonoBehaviour
{
    public GameObject[] buildings;
}
