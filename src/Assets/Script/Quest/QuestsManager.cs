/*
 * Tracks the player's quests, checks their item and talk tasks against the inventory, and pays out
 * rewards. Quests and Accepted are parallel lists: AddQuest and AddSaveQuest append to both, and
 * ClaimRewards removes from both at the same index. CheckQuests sets each visible item task's
 * Accepted flag, moves the quest's waypoint index and fires per-waypoint events. It marks a quest
 * claimable only when called with true. ClaimRewards pays out only quests marked this way, then
 * removes them and resets the WaypointManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestsManager : MonoBehaviour
{
    [SerializeField] WaypointManager Waypointmap;
    //Value for Cell
    public List<quest> Quests;
    public Transform QuestsParent;
    //AcceptedList
    public List<bool> Accepted;
    // Start is called before the first frame update
    void Start()
    {
        Transform _transform = QuestsParent.GetComponent<Transform>();
        // Rebuilt empty at start, so it stays aligned with Quests only for quests added afterwards
        // through AddQuest or AddSaveQuest.
        Accepted = new List<bool>();
    }

    /// <summary>
    /// With EnableButton true, a fully met quest becomes claimable and the complete button is
    /// enabled; with false, every Accepted entry is cleared, met or not.
    /// </summary>
    public void CheckQuests(bool EnableButton)
    {
        Inventory inventory = FindObjectOfType<Inventory>().GetComponent<Inventory>();
        for (int j = 0; j < Quests.Count; j++)
        {
            bool AllAccepted = true;
            //ForItem
            for (int i = 0; i < Quests[j].QuestsItem.Count; i++)
            {
                // Hidden item tasks are skipped and keep whatever Accepted value they had.
                if (Quests[j].QuestsItem[i].Showing)
                {
                    int NeedCount = 0;
                    for (int item = 0; item < inventory.item.Count; item++)
                    {

                        if (inventory.item[item].id == Quests[j].QuestsItem[i].IdNeed)
                        {
                            NeedCount += inventory.item[item].countItem;
                        }
                        // Alternative ids add to the same total; for example, 2 of the main id and
                        // 3 of one alternative meet a CountNeed of 5.
                        if (Quests[j].QuestsItem[i].AnotherIdNeed != null)
                        {
                            for (int j2 = 0; j2 < Quests[j].QuestsItem[i].AnotherIdNeed.Length; j2++)
                            {
                                if (inventory.item[item].id == Quests[j].QuestsItem[i].AnotherIdNeed[j2])
                                {
                                    NeedCount += inventory.item[item].countItem;
                                }
                            }
                        }
                    }
                    if (NeedCount >= Quests[j].QuestsItem[i].CountNeed)
                    {
                        Quests[j].QuestsItem[i].Accepted = true;
                        // The loop only checks that the task's WayPointIndex lies within
                        // ItemWayPoint. The quest index is raised to it if lower and never lowered
                        // here, and the waypoint manager is told only for the active quest.
                        for (int x = 0; x < Quests[j].ItemWayPoint.Length; x++)
                        {
                            if (x == Quests[j].QuestsItem[i].WayPointIndex)
                            {
                                if (Quests[j].WaypointIndex < Quests[j].QuestsItem[i].WayPointIndex)
                                {
                                    Quests[j].WaypointIndex = Quests[j].QuestsItem[i].WayPointIndex;
                                }
                                if (Quests[j].Actived) Quests[j].WayPointSelect();

                            }
                        }
                        for (int x = 0; x < Quests[j].ItemCompleteEvent.Count; x++)
                        {
                            // Each waypoint index fires its event at most once, guarded by
                            // ActivedEvents, and only when the event has listeners set in the
                            // inspector.
                            if (x == Quests[j].QuestsItem[i].WayPointIndex && !Quests[j].ActivedEvents[x] && Quests[j].ItemCompleteEvent[x].GetPersistentEventCount() != 0)
                            {
                                Quests[j].ActivedEvents[x] = true;
                                Quests[j].ItemCompleteEvent[x].Invoke();
                            }
                        }

                    }
                    else
                    {
                        Quests[j].QuestsItem[i].Accepted = false;
                        for (int x = 0; x < Quests[j].ItemWayPoint.Length; x++)
                        {
                            if (x == Quests[j].QuestsItem[i].WayPointIndex)
                            {
                                // An unmet task pulls the quest back to the waypoint before its
                                // own; for example, WayPointIndex 2 with the quest at 3 sets the
                                // quest index to 1.
                                if (Quests[j].WaypointIndex > Quests[j].QuestsItem[i].WayPointIndex - 1)
                                {
                                    Quests[j].WaypointIndex = Quests[j].QuestsItem[i].WayPointIndex - 1;
                                }
                                if (Quests[j].Actived) Quests[j].WayPointSelect();

                            }
                        }
                        // The first unmet visible task ends this quest's item pass, so later item
                        // tasks keep their previous Accepted values for this call.
                        break;
                    }
                }

            }
            //NPC
            for (int i = 0; i < Quests[j].QuestsItem.Count; i++)
            {
                // A quest is met when every visible item task and every talk task is accepted;
                // hidden talk tasks still count.
                if (!Quests[j].QuestsItem[i].Accepted && Quests[j].QuestsItem[i].Showing)
                {
                    AllAccepted = false;
                }
            }
            for (int i = 0; i < Quests[j].QuestsTalk.Count; i++)
            {
                if (!Quests[j].QuestsTalk[i].Accepted)
                {
                    AllAccepted = false;
                }
            }
            if(AllAccepted)
            {
                if (EnableButton)
                {
                    Accepted[j] = true;
                    QuestUI ui = FindObjectOfType<QuestUI>();
                    ui.CompleteButton.GetComponent<Button>().interactable = true;
                    // Refreshes the icons of whichever quest QuestUI is displaying.
                    ui.Accepted();
                } else
                {
                    Accepted[j] = false;
                }
            }
            else
            {
                Accepted[j] = false;
            }
        }
    }

    //add the quest to the executable
    public void AddQuest(quest Quest)
    {
        // The new quest becomes the only active one, its task flags are reset, and it is checked
        // at once without enabling claiming.
        Quests.Add(Quest);
        Accepted.Add(false);
        Quest.ResetSettings();
        for (int i = 0; i < Quests.Count; i++)
        {
            Quests[i].Actived = false;
        }
        Quest.Actived = true;
        Waypointmap.SelectActiveQuest(GetComponent<QuestsManager>());
        CheckQuests(false);
    }

    public void AddSaveQuest(quest Quest)
    {
        // Unlike AddQuest, keeps the Actived flag the quest already has and leaves other quests
        // untouched; the WaypointManager is updated only when this quest is active.
        Quests.Add(Quest);
        Accepted.Add(false);
        Quest.ResetSettings();
        if (Quest.Actived)
        {
            Waypointmap.SelectActiveQuest(GetComponent<QuestsManager>());
        }
        CheckQuests(false);
    }

    /// <summary>
    /// Same as SelectActiveQuest, except it does not refresh QuestUI's active markers.
    /// </summary>
    public void SelectSaveQuest(int i)
    {
        for (int j = 0; j < Quests.Count; j++)
        {
            Quests[j].Actived = false;
        }
        Quests[i].Actived = true;
        Waypointmap.SelectActiveQuest(GetComponent<QuestsManager>());
    }

    /// <summary>
    /// Makes quest i the only active one, points the WaypointManager at it and updates the markers
    /// in the quest list.
    /// </summary>
    public void SelectActiveQuest(int i)
    {
        for (int j = 0; j < Quests.Count; j++)
        {
            Quests[j].Actived = false;
        }
        Quests[i].Actived = true;
        Waypointmap.SelectActiveQuest(GetComponent<QuestsManager>());
        FindObjectOfType<QuestUI>().DisplayActiveQuest();
    }

    //claim rewards after the quest is completed
    public void ClaimRewards(quest Quest)
    {
        Inventory inventory = FindObjectOfType<Inventory>().GetComponent<Inventory>();
        for (int j = 0; j < Quests.Count; j++)
        {
            // Pays out only when Quest is in Quests and its Accepted entry is true; otherwise
            // nothing happens.
            if (Quests[j] == Quest && Accepted[j])
            {
                for (int i = 0; i < Quests[j].RewardItem.Length; i++)
                {
                    // Each reward item is added with a count of 1.
                    inventory.AddItem(Quest.RewardItem[i], true, 1);
                }
                FindObjectOfType<LevelSystem>().AddExp(Quest.RewardExp);
                inventory.CheckGold(Quest.RewardMoney, true);
                // Unless ReturnItems is set, CountNeed units are taken back from the inventory
                // slot by slot, from the main id and alternatives alike.
                if (!Quest.ReturnItems)
                {
                    for (int k = 0; k < Quests[j].QuestsItem.Count; k++)
                    {
                        int needcount = Quests[j].QuestsItem[k].CountNeed;
                        for (int i = 0; i < inventory.item.Count; i++)
                        {
                            if (inventory.item[i].id == Quests[j].QuestsItem[k].IdNeed)
                            {
                                // A slot holding no more than needcount is replaced by a new Item
                                // and its count subtracted, while a larger slot just shrinks. For
                                // example, a need of 5 over slots of 3 and 4 clears the first slot
                                // and leaves 2 in the second.
                                if (inventory.item[i].countItem <= needcount)
                                {
                                    needcount -= inventory.item[i].countItem;
                                    inventory.item[i] = new Item();
                                    inventory.DisplayItems();
                                }
                                else if (inventory.item[i].countItem > needcount)
                                {
                                    inventory.item[i].countItem -= needcount;
                                    inventory.DisplayItems();
                                }
                            }
                            // Stops scanning slots once enough has been taken.
                            if (needcount <= 0)
                            {
                                break;
                            }
                            if (Quests[j].QuestsItem[k].AnotherIdNeed != null)
                            {
                                for (int t = 0; t < Quests[j].QuestsItem[k].AnotherIdNeed.Length; t++)
                                {
                                    if (inventory.item[i].id == Quests[j].QuestsItem[k].AnotherIdNeed[t])
                                    {
                                        if (inventory.item[i].countItem <= needcount)
                                        {
                                            needcount -= inventory.item[i].countItem;
                                            inventory.item[i] = new Item();
                                            inventory.DisplayItems();
                                        }
                                        else if (inventory.item[i].countItem > needcount)
                                        {
                                            inventory.item[i].countItem -= needcount;
                                            inventory.DisplayItems();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                }
                // Clears the waypoints and closes the detail window before the quest's
                // CompleteEvent fires and the quest leaves both lists.
                Waypointmap.WaypointIndex = 0;
                Waypointmap.waypoints.Clear();
                FindObjectOfType<QuestUI>().CloseQuest();
                Quest.CompleteEventInvoke();
                // Both lists drop index j together so they stay aligned.
                Quests.RemoveAt(j);
                Accepted.RemoveAt(j);
            }
        }   
    }
}
