/*
 * Holds the player's slot-based item list and keeps the inventory grid, the nine-slot hotbar and
 * any open side panel in step with it. Pickups come from a centre-screen raycast and go through
 * AddItem, which stacks onto a slot with a matching id or fills the first slot whose id is 0, the
 * value an empty slot carries. Number keys select and equip hotbar slots, while the open key
 * toggles the grid, cursor lock and player controller together. After a change to item,
 * DisplayItems redraws every slot from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Inventory : MonoBehaviour
{
    [Header("Scripts")]
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController Player;
    public Hands hands;
    public QuestsManager QuestMag;
    public goldcounters goldchecker;
    public MainRepair repair;
    public MainSpell Spell;
    public sell Sell;
    public MainCreate Create;
    /// <summary>
    /// Shared by all instances; while true, hotkeys and the open key are ignored, and DisplayItems
    /// also redraws whichever repair, spell, sell or create panel reports itself open.
    /// </summary>
    public static bool AnotherPanelOpen;
    /// <summary>
    /// Set while the grid is shown; hotkeys are read only while both this and AnotherPanelOpen are
    /// false.
    /// </summary>
    public static bool InvenOpen;
    /// <summary>
    /// One entry per slot under the grid's first child, in the same order; an entry with id 0 is an
    /// empty slot.
    /// </summary>
    public List<Item> item;
    [Header("variables")]
    public int money;
    [Header("Objects")]
    public GameObject inventory;
    public GameObject PrefabsParent;
    public GameObject DownPanel;
    public GameObject Point;
    public GameObject dragPrefab;
    public GameObject AnswerPanel;
    /// <summary>
    /// Slot highlighted in the grid; set by number keys, clicks and drops.
    /// </summary>
    [HideInInspector] public int SelectedIndex;
    [Header("Keys")]
    [SerializeField] KeyCode OpenInven;
    [SerializeField] KeyCode TakeItem;
    /// <summary>
    /// Static copy of PrefabsParent assigned in Awake, so it holds a value only after this
    /// component has awoken.
    /// </summary>
    public static GameObject PrefabsParentStatic;
    [SerializeField] AudioClip Bag;
    [SerializeField] AudioClip PickUp;
    AudioSource AU;
    Camera MainCamera;

    private void Awake()
    {
        MainCamera = Camera.main;

        PrefabsParentStatic = PrefabsParent;

        Cursor.visible = false;

        Cursor.lockState = CursorLockMode.Locked;

        item = new List<Item>();
        // Gives each slot component its position index and a reference back to this inventory,
        // which drops and clicks use to reach item.
        for (int i = 0; i < inventory.transform.GetChild(0).transform.childCount; i++)
        {
            currentItem Slot = inventory.transform.GetChild(0).transform.GetChild(i).GetComponent<currentItem>();
            Slot.index = i;
            Slot.inventory = GetComponent<Inventory>();
        }
        // One empty entry per slot keeps item[i] lined up with slot i; the hotbar loop in
        // DisplayItems reads item[0] to item[8], so at least nine slots are needed.
        for (int i = 0; i < inventory.transform.GetChild(0).transform.childCount; i++)
        {
            item.Add(new Item());
        }
    
        // Pickup and bag sounds play through the hands object's AudioSource, so that object must
        // carry one.
        AU = hands.hands.GetComponent<AudioSource>();
        // The grid starts hidden after its slots are wired, matching the cursor lock set above.
        inventory.SetActive(false);
        goldchecker.DispayGold(money);
    }
    private void Update()
    {
        if (!InvenOpen && !AnotherPanelOpen)
        {
            CheckInputs();
        }
        ToggleInventory();
        
        RaycastHit hit;
        
        // Casts from the screen centre up to 3 units and picks up only colliders carrying an Item;
        // this check runs even while the inventory is open.
        if (Input.GetKeyDown(TakeItem) &&
            Physics.Raycast(MainCamera.ScreenPointToRay(new Vector2(Screen.width/2,Screen.height/2)),out hit, 3)
            && hit.collider.GetComponent<Item>())
        {
            // With IsSell false and count 1 the stored amount comes from the world object's own
            // countItem, and that object is destroyed once it lands in a slot.
            AddItem(hit.collider.GetComponent<Item>(), false, 1);
            AU.PlayOneShot(PickUp);
        }
        
    }
    /// <summary>
    /// IsSell true keeps the source object alive and uses count as the amount; false takes the
    /// amount from the source and destroys it. An unstackable add with count 1 still copies the
    /// source's countItem.
    /// </summary>
    public void AddItem(Item currentItem,bool IsSell,int count)
    {
        if (currentItem.IsStackable)
        {
            if (IsSell) { AddStackItem(currentItem, true, count); }
            else AddStackItem(currentItem, false, count);
        }
        else
        {
            if (IsSell) { AddUnStackItem(currentItem, true, count); }
            else AddUnStackItem(currentItem, false, count);
        }
    }
    void AddUnStackItem(Item currrentItem, bool IsSell, int count)
    {
        // Takes the first slot whose id is 0; if none is free the loop ends without storing,
        // destroying or checking quests, so the world item stays where it was.
        for (int y = 0; y < item.Count; y++)
        {
            if(item[y].id == 0)
            {
                // The slot gets a fresh Item filled from the source, so it does not point at the
                // world object that may be destroyed below.
                Item newstack = new Item();
                newstack.SetPropertis(currrentItem);
                item[y] = newstack;
                // Example: a world pickup with countItem 3 arrives with count 1 and stores 3; a
                // sell call with count 4 stores 4.
                if (count == 1)
                    { item[y].countItem = currrentItem.countItem; }
                else item[y].countItem = count;
                DisplayItems();
                if (IsSell == false)
                { Destroy(currrentItem.gameObject); }
                QuestMag.CheckQuests(false);
                break;
                
            }
        }
    }                                                                                       
    void AddStackItem(Item currentItem, bool IsSell,int count)
    {
        // Example: slot 2 holds id 7 with count 3; picking up an id 7 stack with countItem 2 makes
        // it 5 and destroys the picked object. Only the first matching slot grows.
        for (int i = 0; i < item.Count; i++)
        {
            if (item[i].id == currentItem.id)
            {
                if (!IsSell)
                { item[i].countItem += currentItem.countItem; }
                else item[i].countItem += count;
                
                DisplayItems();

                if (IsSell == false)
                { Destroy(currentItem.gameObject); }

                QuestMag.CheckQuests(false);
                return;
            }
        }
        // No slot has this id yet, so the item falls back to the first empty slot.
        AddUnStackItem(currentItem, IsSell, count);
    }
    void ToggleInventory()
    {
        // Both branches flip the same state together: grid, hotbar, crosshair point, cursor,
        // InvenOpen and the player controller.
        if (Input.GetKeyDown(OpenInven) && AnotherPanelOpen == false)
        {
            AU.PlayOneShot(Bag);

            // Closing repeats the steps of CloseInventory, after the bag sound.
            if (inventory.activeSelf)
            {
               
                inventory.SetActive(false);

                DownPanel.SetActive(true);

                Point.SetActive(true);

                Cursor.visible = false;

                InvenOpen = false;

                Cursor.lockState = CursorLockMode.Locked;

                Player.enabled = true;

                FindObjectOfType<ToolTipManager>().CloseToolTip();

                FindObjectOfType<AnswerPanel>().ClosePanel();
            }
            else
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                inventory.SetActive(true);
                DownPanel.SetActive(false);
                InvenOpen = true;
                Point.SetActive(false);
                // Disabling the first-person controller stops mouse look and movement while the
                // cursor is free.
                Player.enabled = false;
                // Redraws the selection and equipped markers, which may have changed while the
                // grid was hidden.
                ChecksSelectedItem();
            }
        }
    }
    public void DisplayItems()
    {
        for (int i = 0; i < item.Count; i++)
        {
            // An equipped, non-permanent entry with id 0 means its item has left the slot, so
            // whatever the hands show is cleared.
            if (!item[i].AlwaysEquip && item[i].Equiped && item[i].id == 0)
            {

                hands.DeleteAllinHands();
            }
            // Slot layout read here: child 2 holds the icon Image with the count Text as its first
            // child, child 3 holds the durability Slider.
            Transform Parent = inventory.transform.GetChild(0).GetChild(i);
            Transform Textnum = Parent.GetChild(2);
            Transform Text = Textnum.GetChild(0);
            Transform SliderDuration = Parent.GetChild(3);
            Text NumText = Text.GetComponent<Text>();
            UnityEngine.UI.Image ItemImage = Textnum.GetComponent<UnityEngine.UI.Image>();
            Slider Slid = SliderDuration.GetComponent<Slider>();

            if (item[i].id != 0)
            {
                ItemImage.enabled = true;
                ItemImage.sprite = item[i].Icon;
                // The slider appears only when MaxDamage is above 0, showing Damage out of
                // MaxDamage; the count text is blank for counts of 1 or less.
                if (item[i].itemDmg.MaxDamage > 0)
                {
                    Slid.maxValue = item[i].itemDmg.MaxDamage;
                    Slid.value = item[i].itemDmg.Damage;
                    SliderDuration.gameObject.SetActive(true);
                }
                else SliderDuration.gameObject.SetActive(false);
                if (item[i].countItem > 1)
                {
                    NumText.text = item[i].countItem.ToString();
                }
                else
                {
                    NumText.text = null;
                }
            }
            else
            {
                ItemImage.enabled = false;
                ItemImage.sprite = null;
                NumText.text = null;
                SliderDuration.gameObject.SetActive(false);
            }

            
            
        }
        // Mirrors slots 0 to 8 into the hotbar, whose cells use another layout: icon at child 0,
        // slider at child 2.
        for (int i = 0; i < 9; i++)
        {
            Transform Parent2 = DownPanel.transform.GetChild(0).GetChild(i);
            Transform Textnum2 = Parent2.GetChild(0);
            Transform Text2 = Textnum2.GetChild(0);
            Transform SliderDuration2 = Parent2.GetChild(2);
            Text NumText2 = Text2.GetComponent<Text>();
            UnityEngine.UI.Image ItemImage2 = Textnum2.GetComponent<UnityEngine.UI.Image>();
            Slider Slid2 = SliderDuration2.GetComponent<Slider>();
            if (item[i].id != 0)
            {
                ItemImage2.enabled = true;
                ItemImage2.sprite = item[i].Icon;
                if (item[i].countItem > 1)
                {
                    NumText2.text = item[i].countItem.ToString();
                }
                else
                {
                    NumText2.text = null;
                }
                if (item[i].itemDmg.MaxDamage > 0)
                {
                    Slid2.maxValue = item[i].itemDmg.MaxDamage;
                    Slid2.value = item[i].itemDmg.Damage;
                    SliderDuration2.gameObject.SetActive(true);
                }
                else SliderDuration2.gameObject.SetActive(false);

            }
            else
            {
                ItemImage2.enabled = false;
                ItemImage2.sprite = null;
                NumText2.text = null;
                SliderDuration2.gameObject.SetActive(false);
            }


        }
        // Side panels draw from the same list, so each open one is redrawn after every change.
        if (AnotherPanelOpen)
        {

            if (repair.Open == true)
            {
                repair.repairUI.DisplayItems(GetComponent<Inventory>());
            }
            if (Spell.Open == true)
            {
                Spell.SpellUI.DisplayItems(GetComponent<Inventory>());
            }
            if (Sell.open == true)
            {
                Sell.CheckMoney();
            }
            if (Create.open == true)
            {
                Create.DisplayItems();

            }
        }
    }
    /// <summary>
    /// Clears the equipped flag on every item except AlwaysEquip ones, then marks the given item,
    /// leaving at most one non-permanent item equipped.
    /// </summary>
    void SelectEquip(Item Item)
    {
        for (int i = 0; i < item.Count; i++)
        {
            if (!item[i].AlwaysEquip && item[i].Equiped == true)
            {
                item[i].Equiped = false;
            }
        }
        Item.Equiped = true;
    }
    public void ChecksSelectedItem()
    {
        // Child 0 of each slot is the selection highlight and child 1 the equipped marker; each is
        // shown only when it applies.
        for (int i = 0; i < inventory.transform.GetChild(0).transform.childCount; i++)
        {
            currentItem Slot = inventory.transform.GetChild(0).transform.
                GetChild(i).GetComponent<currentItem>();

            if (Slot.index == SelectedIndex)
            {
                Slot.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                Slot.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (item[Slot.index].Equiped == true)
            {
                Slot.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                Slot.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
    void SelectInputItem(int i)
    {
        // Only slots with a LeftEvent and without OnlyEquip are activated by hotkey; any other
        // slot just unequips everything non-permanent and empties the hands.
        if (item[i].LeftEvent != null && item[i].OnlyEquip == false)
        {
            for (int x = 0; x < item.Count; x++)
            {
                if (!item[x].AlwaysEquip)
                {
                    item[x].Equiped = false;
                }
            }
            item[i].Equiped = true;
            // LeftEvent runs after the equip flags are set, so its handlers see this item as
            // equipped.
            item[i].LeftEvent.Invoke();
            SelectEquip(item[i]);
            SelectedIndex = i;
            ChecksSelectedItem();
            // The bag sound plays only for a non-empty slot.
            if (item[i].id != 0)
            {
                AU.PlayOneShot(Bag);
            }
        }
        else
        {
            for (int x = 0; x < item.Count; x++)
            {
                if (!item[x].AlwaysEquip)
                {
                    item[x].Equiped = false;
                }
            }
            hands.DeleteAllinHands();
        }
       
    }
    void CheckInputs()
    {
        // Keys 1 to 9 map to slots 0 to 8; the returns let only the first pressed key count in a
        // frame.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SelectInputItem(0);
            return;
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SelectInputItem(1);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
           
            SelectInputItem(2);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            
            SelectInputItem(3);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
           
            SelectInputItem(4);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            SelectInputItem(5);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            SelectInputItem(6);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            SelectInputItem(7);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            SelectInputItem(8);
        }
        
    }
    /// <summary>
    /// money changes by moneyPlus whatever Plusing is, so lowering it takes a negative amount;
    /// Plusing only picks the popup style. Example: money 50 and CheckGold(-20, false) leave 30.
    /// </summary>
    public void CheckGold(int moneyPlus, bool Plusing)
    {
        money += moneyPlus;
        goldchecker.GoldCounters(money, moneyPlus , Plusing);
    }  
    public void CloseInventory()
    {
        inventory.SetActive(false);

        DownPanel.SetActive(true);

        Point.SetActive(true);

        Cursor.visible = false;

        InvenOpen = false;

        Cursor.lockState = CursorLockMode.Locked;

        Player.enabled = true;

        FindObjectOfType<ToolTipManager>().CloseToolTip();

        FindObjectOfType<AnswerPanel>().ClosePanel();
    }
}
