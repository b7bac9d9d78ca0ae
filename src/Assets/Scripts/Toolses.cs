/*
 * Exposes Destroy as a public instance method that takes the object to remove.
 */
using UnityEngine;

public class Toolses : MonoBehaviour
{
    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }
}
