/*
 * Talk task asset naming an NPC, with flags for completion, newness and visibility; Accept marks
 * it completed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "TalkQuest", menuName = "Quests/TalkQuest")]
public class QuestTalk : ScriptableObject
{
    public string NPCname;
    public bool Accepted;
    public bool IsNew;
    public void Accept()
    {
        Accepted = true;
    }

    public bool Showing = true;
}
