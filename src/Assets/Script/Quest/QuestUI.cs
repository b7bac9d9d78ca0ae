/*
 * Drives two quest windows: a list of every tracked quest, toggled with J, and a detail window for
 * one quest. Clicking a list cell re-runs QuestsManager.CheckQuests(false) and then DisplayUI,
 * which rebuilds the task and reward cells from the quest, its item and talk assets, and the
 * player's inventory. Both windows free the cursor, disable the player and set
 * Inventory.AnotherPanelOpen. The private Open and OpenQuest flags record which window is showing,
 * so Update toggles the list only when nothing else is open. QuestsManager calls back into
 * Accepted and DisplayActiveQuest to refresh status icons and the active-quest marker without
 * rebuilding cells.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class QuestUI : MonoBehaviour
{
    [SerializeField] public QuestsManager QuestManager;

    [Header("SingleQuest")]
    //value for SingleQuest
    [SerializeField] public GameObject QuestMenu;
    [SerializeField] public Text QuestName;
    [SerializeField] public Text QuestDesc;
    [SerializeField] public Image QuestImage;
    [SerializeField] public GameObject CompleteButton;
    [SerializeField] public Transform QuestsParent;
    [SerializeField] public GameObject QuestItemPrefab;
    [SerializeField] public GameObject QuestTalkPrefab;
    [Header("Reward")]
    //Reward
    [SerializeField] public GameObject RewardPrefab;
    [SerializeField] public Transform RewardParent;
    [SerializeField] public Sprite GoldSprite;
    [SerializeField] public Sprite ExpSprite;
    [SerializeField] public Sprite TalkSprite;

    [Header("QuestPanel")]
    //value for quest panel
    [SerializeField] public GameObject QuestPanel;
    [SerializeField] public GameObject QuestCell;
    [SerializeField] public Transform QuestParentMenu;
    [SerializeField] public Sprite CompleteSprite;
    [SerializeField] public Sprite progessSprite;
    /// <summary>
    /// True while the single-quest window is open; while it is set, Update will not open or close
    /// the list.
    /// </summary>
    bool OpenQuest;
    /// <summary>
    /// True while the quest list is open; Update uses it to decide whether J closes or opens the
    /// list.
    /// </summary>
    bool Open;
    /// <summary>
    /// The quest last passed to DisplayUI; Accepted refreshes only this quest's cells.
    /// </summary>
    quest DisplayedQuest;

    //method for visualize onetime window quest
    public void OpenQuestPanel()
    {
        // Opening the detail window hides the list and clears Open, so only one quest window shows
        // at a time.
        QuestMenu.SetActive(true);
        OpenQuest = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Inventory.AnotherPanelOpen = true;
        FindObjectOfType<Inventory>().Player.enabled = false;
        QuestPanel.SetActive(false);
        Open = false;
    }

    public void DisplayUI(quest Quest)
    {
        // The complete button starts disabled; in this code only QuestsManager.CheckQuests(true)
        // enables it again once all tasks are met.
        CompleteButton.GetComponent<Button>().interactable = false;
        // Old cells are destroyed before new ones are added, but Destroy takes effect at the end
        // of the frame, so during this call childCount still includes them.
        for (int i = 0; i < QuestsParent.childCount; i++)
        {
            Destroy(QuestsParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < RewardParent.childCount; i++)
        {
            Destroy(RewardParent.GetChild(i).gameObject);
        }
        OpenQuestPanel();
        DisplayedQuest = Quest;
        QuestName.text = Quest.QuestName;
        QuestDesc.text = Quest.QuestDesc;
        QuestImage.sprite = Quest.Image;

        //Claim the reward
        EventTrigger trigger;
        // The EventTrigger is added on the first call and reused on later ones.
        if (!CompleteButton.GetComponent<EventTrigger>())
        {
           trigger = CompleteButton.AddComponent<EventTrigger>();
        }
        else
        {
            trigger = CompleteButton.GetComponent<EventTrigger>();
        }
            
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) => { QuestManager.ClaimRewards(Quest); });
        // Earlier click entries are removed first, so a click claims rewards only for the quest
        // shown now, not for every quest opened before.
        trigger.triggers.RemoveAll(e => e.eventID == EventTriggerType.PointerClick);
        trigger.triggers.Add(entry);

        //TalkCells
        for (int i = 0; i < Quest.QuestsTalk.Count; i++)
        {
            // A talk task counts as a single step, so its label reads either 0/1 or 1/1.
            int AcceptedCount = 0;
            if (Quest.QuestsTalk[i].Accepted)
            {
                AcceptedCount = 1;
            }
            // Talk cells are created first, so they take child indices 0 to QuestsTalk.Count-1;
            // Accepted relies on this order.
            GameObject TalkCell = Instantiate(QuestTalkPrefab, QuestsParent);
            TalkCell.transform.GetChild(0).GetComponent<Image>().sprite = TalkSprite;
            // In the prefab, child 0 is the icon, child 2 the progress text and child 3 the status
            // image.
            TalkCell.transform.GetChild(2).GetComponent<Text>().text = Quest.QuestsTalk[i].NPCname + ":" + AcceptedCount + "/1";
            if (Quest.QuestsTalk[i].Accepted)
            {
                TalkCell.transform.GetChild(3).GetComponent<Image>().sprite = CompleteSprite;
            }
            if (!Quest.QuestsTalk[i].Showing)
            {
                // Hidden tasks still get an inactive cell, so the cell positions Accepted computes
                // stay aligned with the task lists.
                TalkCell.SetActive(false);
            }
        }

        //ItemCells
        for (int i = 0; i < Quest.QuestsItem.Count; i++)
        {
            Inventory inventory = FindObjectOfType<Inventory>().GetComponent<Inventory>();
            int NeedCount = 0;
            // Adds up stacks across every inventory slot holding the required id; for example,
            // slots of 2 and 3 show COUNT:5/CountNeed.
            for (int j = 0; j < inventory.item.Count; j++)
            {
                if (inventory.item[j].id == Quest.QuestsItem[i].IdNeed)
                {
                    NeedCount += inventory.item[j].countItem;
                }
            }
            GameObject ItemCell = Instantiate(QuestItemPrefab, QuestsParent);
            // Item ids map to PrefabsParent children by position, with id 1 at child 0, so IdNeed
            // 3 reads its icon and name from child 2.
            ItemCell.transform.GetChild(0).GetComponent<Image>().sprite = FindObjectOfType<Inventory>().PrefabsParent.transform.GetChild(Quest.QuestsItem[i].IdNeed - 1).GetComponent<Item>().Icon;
            ItemCell.transform.GetChild(1).GetComponent<Text>().text = FindObjectOfType<Inventory>().PrefabsParent.transform.GetChild(Quest.QuestsItem[i].IdNeed - 1).GetComponent<Item>().nameItem;
            ItemCell.transform.GetChild(2).GetComponent<Text>().text = "COUNT:" + NeedCount + "/" + Quest.QuestsItem[i].CountNeed;
            if (Quest.QuestsItem[i].Accepted)
            {
                ItemCell.transform.GetChild(3).GetComponent<Image>().sprite = CompleteSprite;
            }
            if (!Quest.QuestsItem[i].Showing)
            {
                ItemCell.SetActive(false);
            }
            // Each alternative id gets its own yellow OR cell right after the main cell. It is
            // counted per id here, while CheckQuests adds all ids together against CountNeed.
            if (Quest.QuestsItem[i].AnotherIdNeed != null)
            {
                for (int j = 0; j < Quest.QuestsItem[i].AnotherIdNeed.Length; j++)
                {
                    int NeedCount2 = 0;
                    for (int k = 0; k < inventory.item.Count; k++)
                    {
                        if (inventory.item[k].id == Quest.QuestsItem[i].AnotherIdNeed[j])
                        {
                            NeedCount2 += inventory.item[k].countItem;
                        }
                    }
                    GameObject ItemCell2 = Instantiate(QuestItemPrefab, QuestsParent);
                    ItemCell2.transform.GetChild(0).GetComponent<Image>().sprite = FindObjectOfType<Inventory>().PrefabsParent.transform.GetChild(Quest.QuestsItem[i].AnotherIdNeed[j] - 1).GetComponent<Item>().Icon;
                    ItemCell2.transform.GetChild(1).GetComponent<Text>().text = "OR " + FindObjectOfType<Inventory>().PrefabsParent.transform.GetChild(Quest.QuestsItem[i].AnotherIdNeed[j] - 1).GetComponent<Item>().nameItem;
                    ItemCell2.transform.GetChild(1).GetComponent<Text>().color = Color.yellow;
                    ItemCell2.transform.GetChild(2).GetComponent<Text>().text = "COUNT:" + NeedCount2 + "/" + Quest.QuestsItem[i].CountNeed;
                    if (Quest.QuestsItem[i].Accepted)
                    {
                        ItemCell2.transform.GetChild(3).GetComponent<Image>().sprite = CompleteSprite;
                    }
                    if (!Quest.QuestsItem[i].Showing)
                    {
                        ItemCell2.SetActive(false);
                    }
                }
            }
        }

        //reward cell
        for (int i = 0; i < Quest.RewardItem.Length; i++)
        {
            // Item rewards show only their icon, with empty text.
            GameObject Reward = Instantiate(RewardPrefab, RewardParent);
            Reward.transform.GetComponent<Image>().sprite = FindObjectOfType<Inventory>().PrefabsParent.transform.GetChild(Quest.RewardItem[i].id - 1).GetComponent<Item>().Icon;
            Reward.transform.GetChild(0).GetComponent<Text>().text = "";
        }
        // After the item rewards come exactly two more cells: gold at i = 0 and experience at i =
        // 1, each labelled with its amount.
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                GameObject Reward = Instantiate(RewardPrefab, RewardParent);
                Reward.transform.GetComponent<Image>().sprite = GoldSprite;
                Reward.transform.GetChild(0).GetComponent<Text>().text = Quest.RewardMoney.ToString();
            }
            else if (i == 1)
            {
                GameObject Reward = Instantiate(RewardPrefab, RewardParent);
                Reward.transform.GetComponent<Image>().sprite = ExpSprite;
                Reward.transform.GetChild(0).GetComponent<Text>().text = Quest.RewardExp.ToString();
            }
        }
    }

    public void CloseQuest()
    {
        // Undoes OpenQuestPanel: locks and hides the cursor and gives control back to the player;
        // the list is not reopened.
        QuestMenu.SetActive(false);
        OpenQuest = false;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
    }

    public void CloseQuestMenu()
    {
        // Undoes OpenQuestMenu and clears Open, so the next J press opens the list again.
        QuestPanel.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Inventory.AnotherPanelOpen = false;
        FindObjectOfType<Inventory>().Player.enabled = true;
        Open = false;
    }

    //method for visualize total quest window
    void OpenQuestMenu()
    {
        // Applies the same cursor and player lock as OpenQuestPanel, but for the list; Open marks
        // it so Update can close it with J.
        QuestPanel.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Inventory.AnotherPanelOpen = true;
        FindObjectOfType<Inventory>().Player.enabled = false;
        Open = true;
    }

    void DisplayQuestPanel()
    {
        // Previous cells are destroyed first; as in DisplayUI, they stay children until the frame
        // ends, and DisplayActiveQuest allows for this.
        for (int i = 0; i < QuestParentMenu.childCount; i++)
        {
            Destroy(QuestParentMenu.GetChild(i).gameObject);
        }
        OpenQuestMenu();
        for (int i = 0; i < QuestManager.Quests.Count; i++)
        {
            GameObject cell = Instantiate(QuestCell, QuestParentMenu);
            cell.transform.GetChild(0).GetComponent<Image>().sprite = QuestManager.Quests[i].Image;
            cell.transform.GetChild(1).GetComponent<Text>().text = QuestManager.Quests[i].QuestName;
            cell.transform.GetChild(2).GetComponent<Text>().text = QuestManager.Quests[i].QuestDesc;
            // Copy of i for the closures. The for variable is shared by all iterations and would
            // hold Quests.Count by the time a click fires.
            int index = i;
            EventTrigger trigger = cell.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            entry.callback.AddListener((data) => { DisplayUI(QuestManager.Quests[index]); });
            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerClick;
            // entry2 is added before entry, so a click first runs CheckQuests(false), which clears
            // every Accepted flag, and then opens the detail window.
            entry2.callback.AddListener((data) => { QuestManager.CheckQuests(false); });
            trigger.triggers.Add(entry2);
            trigger.triggers.Add(entry);
            // Child 3 of a cell is the active-quest marker; clicking it makes this quest the
            // tracked one.
            EventTrigger trigger2 = cell.transform.GetChild(3).gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry1 = new EventTrigger.Entry();
            entry1.eventID = EventTriggerType.PointerClick;
            entry1.callback.AddListener((data) => { QuestManager.SelectActiveQuest(index); });
            trigger2.triggers.Add(entry1);
            if (QuestManager.Quests[i].Actived)
            {
                cell.transform.GetChild(3).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            } 
        }
        DisplayActiveQuest();
    }
    public void DisplayActiveQuest()
    {
        for (int i = 0; i < QuestManager.Quests.Count; i++)
        {
            if (!QuestManager.Quests[i].Actived)
            {
                // The new cells are the last Quests.Count children, because destroyed ones may
                // still be counted. For example, with 2 pending old cells and 3 quests, childCount
                // is 5 and quest 0 maps to child 2.
                QuestParentMenu.GetChild(QuestParentMenu.childCount - QuestManager.Quests.Count + i).GetChild(3).GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            }
            if (QuestManager.Quests[i].Actived)
            {
                QuestParentMenu.GetChild(QuestParentMenu.childCount - QuestManager.Quests.Count + i).GetChild(3).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
    }
    private void Update()
    {
        //run the window
        if (Input.GetKeyDown(KeyCode.J))
        {
            // J closes the list only when the list is the open panel, and opens it only when no
            // panel, inventory or quest window is open; in any other state the key does nothing.
            if (Inventory.AnotherPanelOpen && Open && !Inventory.InvenOpen && !OpenQuest)
            {
                CloseQuestMenu();
            } else if (!Inventory.AnotherPanelOpen && !Open && !Inventory.InvenOpen && !OpenQuest)
            {
                OpenQuestMenu();
                DisplayQuestPanel();
            }
        }
    }

    /// <summary>
    /// Refreshes the displayed quest's status icons without rebuilding cells, following DisplayUI's
    /// layout: talk cells first, then each item cell followed by its alternative cells.
    /// </summary>
    public void Accepted()
    {
        for (int j = 0; j < QuestManager.Quests.Count; j++)
        {
            if (QuestManager.Quests[j] != DisplayedQuest)
            {
                continue;
            }
            // Item cells start right after all the talk cells.
            int cell = QuestManager.Quests[j].QuestsTalk.Count;
            for (int i = 0; i < QuestManager.Quests[j].QuestsItem.Count; i++)
            {
                // Tasks with Showing false keep their icon but still advance cell, since their
                // inactive cells stay in the layout.
                if (QuestManager.Quests[j].QuestsItem[i].Accepted && QuestManager.Quests[j].QuestsItem[i].Showing)
                {
                    if (QuestsParent.GetChild(cell).GetChild(3) != null)
                    {
                        QuestsParent.GetChild(cell).GetChild(3).GetComponent<Image>().sprite = CompleteSprite;
                    }
                }
                else if (!QuestManager.Quests[j].QuestsItem[i].Accepted && QuestManager.Quests[j].QuestsItem[i].Showing)
                {
                    if (QuestsParent.GetChild(cell).GetChild(3) != null)
                    {
                        QuestsParent.GetChild(cell).GetChild(3).GetComponent<Image>().sprite = progessSprite;
                    }
                }
                // Skips past the item cell and its OR cells. For example, with 2 talk tasks, an
                // item at child 2 with one alternative moves the next item to child 4. Only main
                // item cells are updated here.
                cell += QuestManager.Quests[j].QuestsItem[i].AnotherIdNeed != null ? QuestManager.Quests[j].QuestsItem[i].AnotherIdNeed.Length + 1 : 1;
            }
            for (int i = 0; i < QuestManager.Quests[j].QuestsTalk.Count; i++)
            {
                if (QuestManager.Quests[j].QuestsTalk[i].Accepted && QuestManager.Quests[j].QuestsTalk[i].Showing)
                {
                    // Talk task i sits at child i.
                    QuestsParent.GetChild(i).GetChild(3).GetComponent<Image>().sprite = CompleteSprite;
                }
                else if (!QuestManager.Quests[j].QuestsTalk[i].Accepted && QuestManager.Quests[j].QuestsTalk[i].Showing)
                {
                    QuestsParent.GetChild(i).GetChild(3).GetComponent<Image>().sprite = progessSprite;
                }
            }
        }
    }
}
