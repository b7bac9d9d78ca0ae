/*
 * Item-collection task asset: required item id, optional alternative ids, needed count, waypoint
 * index, and flags for completion and visibility.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName ="ItemQuest",  menuName = "Quests/ItemQuest")]
public class QuestItem : ScriptableObject
{
    public int IdNeed;
    public int[] AnotherIdNeed = null;
    public int WayPointIndex;
    public int CountNeed;
    public bool Accepted;
    public bool Showing = true;
}
