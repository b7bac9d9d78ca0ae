/*
 * Quest definition placed on a scene object: display data, item and talk task assets, waypoints,
 * per-waypoint events, rewards, and progress state read by QuestsManager and QuestUI. Task
 * progress lives on the shared QuestItem and QuestTalk assets, so Start and ResetSettings reset
 * it. Inspector events can add, hide or accept tasks and step the tracked waypoint, which is
 * passed to the WaypointManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class quest : MonoBehaviour
{
    public int QuestID;

    [Header("Settings")]
    public string QuestName;
    public string QuestDesc;
    public Sprite Image;
    [Header("Quests")]
    //Quests
    public List<QuestTalk> QuestsTalk;
    public List<QuestItem> QuestsItem;
    public bool ReturnItems;
    //waypoint
    [SerializeField] List<waypoint> wayPoints;
    public List<waypoint> WayPoints
    {
        get { return wayPoints; }
    }
    public bool[] ItemWayPoint;
    /// <summary>
    /// Indexed by QuestItem.WayPointIndex; each event fires once, tracked in the matching
    /// ActivedEvents entry.
    /// </summary>
    public List<UnityEvent> ItemCompleteEvent;
    //Reward
    [Header("Reward")]
    public Item[] RewardItem;
    public int RewardMoney;
    public int RewardExp;
    public UnityEvent CompleteEvent;

    //setting
    [Header("otherSettings")]
    //condition
    public List<bool> ActivedWaypoints;
    //Condition
    public List<bool> ActivedEvents;
    //WayPointIndexer
    public int WaypointIndex;

    //Accepted for take reward
    [HideInInspector]
    public bool Accepted;
    //IsNowQuest
    public bool Actived;

    void Start()
    {
        // Makes every task visible again when the scene starts, since Showing is stored on the
        // assets.
        for (int i = 0; i < QuestsTalk.Count; i++)
        {
            QuestsTalk[i].Showing = true;
        }
        for (int i = 0; i < QuestsItem.Count; i++)
        {
            QuestsItem[i].Showing = true;
        }
    }

    public void ResetSettings()
    {
        foreach (QuestItem quest in QuestsItem)
        {
            quest.Accepted = false;
        }
        foreach (QuestTalk quest in QuestsTalk)
        {
            quest.Accepted = false;
        }
    }

    public void CompleteEventInvoke()
    {
        CompleteEvent.Invoke();
    }

    public void AddItemQuest(QuestItem quest)
    {
        QuestsItem.Add(quest);
        quest.Showing = true;
    }

    public void AddTalkQuest(QuestTalk quest)
    {
        QuestsTalk.Add(quest);
        quest.IsNew = true;
        quest.Showing = true;
    }

    public void DeleteItemQuest(int idQuest)
    {
        // Hides the task instead of removing it, so list indices and QuestUI's cell layout stay
        // the same.
        QuestsItem[idQuest].Showing = false;
    }

    public void AcceptTalkQuest(int id)
    {
        QuestsTalk[id].Accept();
    }

    //WayPoints
    public void DeleteWayPoint()
    {
        if (WayPoints.Count != 0)
        {
            WayPoints.RemoveAt(0);
        }
    }
    public void WayPointUP()
    {
        // Clamped to the last waypoint; for example, with 3 waypoints the index stops at 2.
        if (WaypointIndex + 1 < WayPoints.Count)
        {
            WaypointIndex += 1;
        }
        FindObjectOfType<WaypointManager>().SelectIndex(WaypointIndex);
    }
    public void WayPointDown()
    {
        // Stops at 0.
        if (WaypointIndex != 0)
        {
            WaypointIndex -= 1;
        }
        FindObjectOfType<WaypointManager>().SelectIndex(WaypointIndex);
    }
    public void WayPointSelect()
    {
        FindObjectOfType<WaypointManager>().SelectIndex(WaypointIndex);
    }
}
