/*
 * Holds an inspector-set array of transforms grouped under one object.
 */
using UnityEngine;

public class PropParent : MonoBehaviour
{
    public Transform[] PropGroup;
}
