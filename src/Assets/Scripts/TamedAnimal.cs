/*
 * Holds the entity ID, tamed status and item ID for a tamed animal.
 */
using UnityEngine;

public class TamedAnimal : MonoBehaviour
{
    public int EntityID;
    public TamedStatus AnimalStaus;
    public int TamedItemId;
}
