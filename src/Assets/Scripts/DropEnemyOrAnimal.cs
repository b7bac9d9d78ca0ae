/*
 * Serializable loot entry for a mob: a 1-based item ID, an inclusive count range and a percent
 * chance.
 */
using UnityEngine;

[System.Serializable]

public class DropEnemyOrAnimal
{
    public int DropID;
    public int MaxCount;
    public int MinCount;
    public int Chance;
}
