/*
 * Handles one inventory slot's pointer events, reaching its entry in inventory.item through index.
 * Drops swap or merge two slots, or pull an item back from a repair, spell, sell or create cell,
 * mostly only into an empty slot; clicks select the slot or open the equip menu. Deleteing spawns
 * the slot's item into the world through Drop and then lowers or clears its count through Remove.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class currentItem : MonoBehaviour,IPointerClickHandler, IDropHandler
{
    /// <summary>
    /// Set by Inventory.Awake to the slot's position under the grid, matching its entry in item.
    /// </summary>
    [HideInInspector] public int index;
    public Inventory inventory;
    AnswerPanel answerpanel;
    private void Awake()
    {
        // Looks the inventory up by tag, so the object tagged Inventory must carry the component.
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
        answerpanel = FindObjectOfType<AnswerPanel>();
    }
    public void OnDrop(PointerEventData eventData)
    {
        // The slot becomes selected on any drop, even when nothing is being dragged.
        inventory.SelectedIndex = index;
        // drag sets this static when a drag starts and clears it when the drag ends; it is null
        // for a drag begun on an empty slot.
        var draggedObject = drag.draggedObject;
        if (draggedObject == null) return;
       currentItem currentItem = draggedObject.GetComponent<currentItem>();
        if (currentItem)
        {
            // Dropping a slot on itself changes nothing and skips the redraw.
            if(currentItem.index == index) { return; }
            Item item = inventory.item[GetComponent<currentItem>().index];
            // Merging needs equal ids and a stackable target. Example: target id 3 count 4 and
            // source id 3 count 2 give a target of 6 and an empty source.
            if (inventory.item[GetComponent<currentItem>().index].id ==
                inventory.item[currentItem.index].id &&
                inventory.item[GetComponent<currentItem>().index].IsStackable)
            {
                item.countItem += inventory.item[currentItem.index].countItem;
                inventory.item[currentItem.index] = new Item();
            }
            else
            {
                // Otherwise the two entries swap references, which also moves an item into an
                // empty slot.
                inventory.item[GetComponent<currentItem>().index] = 
                inventory.item[currentItem.index];
                inventory.item[currentItem.index] = item;
            }
        }
        else if(draggedObject.GetComponent<repairCell>()) CheckRepair(draggedObject);
        else if(draggedObject.GetComponent<SpellCell>()) CheckSpell(draggedObject);
        else if(draggedObject.GetComponent<SellCell>()) CheckSell(draggedObject);
        else if(draggedObject.GetComponent<CreateCell>()) CheckCreate(draggedObject);

        // Redraws after every drop that reaches here, including cell cases that changed nothing
        // because this slot was occupied.
        inventory.DisplayItems();

        inventory.ChecksSelectedItem();

    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Left click only moves the selection; right click on a non-empty slot also opens the
        // equip menu beside it.
        if(eventData.button == PointerEventData.InputButton.Left)
        {
            inventory.SelectedIndex = index;

            inventory.ChecksSelectedItem();
        }
        if(eventData.button == PointerEventData.InputButton.Right)
        {
            if(inventory.item[index].id != 0)
            {
                inventory.SelectedIndex = index;

                inventory.AnswerPanel.SetActive(true);

                // Places the menu 100 units right of and above the slot's position.
                inventory.AnswerPanel.transform.position = new Vector2(transform.position.x+100,transform.position.y+100);

                
                    if (inventory.item[index].Equiped == false)
                    {
                        var button =  inventory.AnswerPanel.transform.GetChild(0).GetComponent<Button>();
                        // Runtime listeners added on earlier clicks are removed first, so one
                        // press runs only the current action.
                        button.onClick.RemoveAllListeners();
                        button.onClick.AddListener(answerpanel.Eqiup);
                    inventory.AnswerPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "EQUIP";
                }
                else if (inventory.item[index].Equiped == true)
                {
                    var button =  inventory.AnswerPanel.transform.GetChild(0).GetComponent<Button>();
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(answerpanel.UnEquip);
                    inventory.AnswerPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "UNEQUIP";
                }
                // Records which slot the menu's actions apply to.
                FindObjectOfType<AnswerPanel>().SavedIndex = index;

                inventory.ChecksSelectedItem();
            }
        }
      
    }
    /// <summary>
    /// Runs the item's RightEvent, then spawns count of it into the world before Remove takes it
    /// from the slot; Drop comes first because it reads the entry Remove may empty.
    /// </summary>
    public void Deleteing(int count)
    {
        inventory.item[index].RightEvent.Invoke();
        Drop(count);
        Remove(count);
    }
    public void Drop(int count)
    {
        if(inventory.item[index].id != 0)
        {
            // Spawns a copy of each child under PrefabsParent whose Item id matches, carrying over
            // the slot's properties, durability and spell level with countItem set to count.
            for (int i = 0; i < inventory.PrefabsParent.transform.childCount; i++)
            {
                Item prefabs = inventory.PrefabsParent.transform.GetChild(i).GetComponent<Item>();
                if (prefabs)
                {
                    if (inventory.item[index].id == prefabs.id)
                    {
                        GameObject currentItemGameObejct = Instantiate(prefabs.gameObject);
                        Item currentItem = currentItemGameObejct.GetComponent<Item>();
                        currentItem.itemDmg = new ItemDamages();
                        currentItem.SetPropertis(inventory.item[index]);
                        currentItem.countItem = count;
                        currentItem.itemDmg.Damage = inventory.item[index].itemDmg.Damage;
                        currentItem.itemDmg.MaxDamage = inventory.item[index].itemDmg.MaxDamage;
                        currentItem.spells.SpellLevel = inventory.item[index].spells.SpellLevel;
                        RaycastHit point;

                        bool hit = Physics.Raycast(Camera.main.ScreenPointToRay
                            (new Vector2(Screen.width / 2, Screen.height / 2)), out point, 3);
                        // Places the copy 2 units in front of the camera; if a centre-screen ray
                        // within 3 units hits a point higher than that spot, it is raised by 2
                        // units.
                        currentItemGameObejct.transform.position =
                            Camera.main.transform.position +
                            Camera.main.transform.forward * 2;

                        if (hit && currentItemGameObejct.transform.position.y < point.point.y)
                        {
                            currentItemGameObejct.transform.position =
                                new Vector3(currentItemGameObejct.transform.position.x
                                , currentItemGameObejct.transform.position.y + 2,
                                currentItemGameObejct.transform.position.z);
                        }
                        currentItemGameObejct.AddComponent<ItemPos>();
                    }
                }
            }
        }
    }
    public void Remove(int count)
    {
        if (inventory.item[index].id != 0)
        {
            // Example: a count of 5 minus 2 leaves 3; removing 5 or more replaces the entry with
            // an empty Item.
            if (inventory.item[index].countItem > count)
            {
                inventory.item[index].countItem -= count;
            }
            else
            {
                inventory.item[index] = new Item();
            }
            inventory.DisplayItems();
        }
    }
    void CheckSpell(GameObject draggedObject)
    {
        SpellCell currentCell = draggedObject.GetComponent<SpellCell>();
        if (currentCell)
        {
            Item currentItem = currentCell.SpellingItem;
            // The spell cell's item moves in by reference only when this slot is empty, and the
            // cell and its display are cleared; an occupied slot leaves both unchanged.
            if(inventory.item[index].id == 0)
            {
                inventory.item[index] = currentItem;
                currentCell.SpellingItem = null;
                currentCell.spell.SpellUI.DisplaySpellCell(null, "",0, null);
                currentCell.InsertedItem = false;

            }
           
        }
    }
    void CheckRepair(GameObject draggedObject)
    {
        repairCell currentCell = draggedObject.GetComponent<repairCell>();
        if (currentCell)
        {
            Item currentItem = currentCell.RepairItem;
            // Same rule as CheckSpell for the repair cell: its item moves in only into an empty
            // slot, and the cell and its display are cleared.
            if (inventory.item[index].id == 0)
            {
                inventory.item[index] = currentItem;
                currentCell.RepairItem = null;
                currentCell.repair.repairUI.
                    DisplayRepairCell(null, "", 0,0);
                currentCell.InsertedItem = false;

            }
            
        }
    }
    void CheckSell(GameObject draggedObject)
    {
        SellCell currentCell = draggedObject.GetComponent<SellCell>();
        if (currentCell)
        {
            Item currentItem = currentCell.Sell.items[currentCell.index];
            // Into an empty slot only: the slot receives a fresh copy of the sell entry, the entry
            // is replaced by an empty Item, and CheckMoney is called on the sell panel.
            if (inventory.item[index].id == 0)
            {
                inventory.item[index] = currentItem;
                Item CurrentClear = new Item();
                CurrentClear.itemDmg = new ItemDamages();

                CurrentClear.SetPropertis(currentItem);
                currentCell.Sell.items[currentCell.index] = new Item();
                inventory.item[index] = CurrentClear;
                currentCell.Sell.CheckMoney();
            }

        }
    }
    void CheckCreate(GameObject draggedObject)
    {
        CreateCell currentCell = draggedObject.GetComponent<CreateCell>();
        if (currentCell)
        {
            Item currentItem = currentCell.Create.SelectedCreate.items[currentCell.index];
            // A stackable result with this slot's id adds its count here; otherwise a fresh copy
            // goes only into an empty slot. Either way the create list entry becomes an empty
            // Item, and any other slot is left unchanged.
            if (inventory.item[index].id == currentItem.id && currentItem.IsStackable)
            {
                inventory.item[index].countItem += currentItem.countItem;
                currentCell.Create.SelectedCreate.items[currentCell.index] = new Item();
            }
            else if (inventory.item[index].id == 0)
            {
                inventory.item[index] = currentItem;
                Item CurrentClear = new Item();
                CurrentClear.itemDmg = new ItemDamages();

                CurrentClear.SetPropertis(currentItem);

                currentCell.Create.SelectedCreate.items[currentCell.index] = new Item();

                inventory.item[index] = CurrentClear;

            }
        }
      
    }
    public void InvokeAnswerPanel()
    {
        // Opens the same equip menu as the right-click path and does nothing on an empty slot.
        if (inventory.item[index].id == 0) return;
        inventory.SelectedIndex = index;

        inventory.AnswerPanel.SetActive(true);
        inventory.AnswerPanel.transform.position = new Vector2(transform.position.x + 100, transform.position.y + 100);
        if (inventory.item[index].Equiped == false)
        {
            var button = inventory.AnswerPanel.transform.GetChild(0).GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(answerpanel.Eqiup);
            inventory.AnswerPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "EQUIP";
        }
        else if (inventory.item[index].Equiped == true)
        {
            var button = inventory.AnswerPanel.transform.GetChild(0).GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(answerpanel.UnEquip);
            inventory.AnswerPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "UNEQUIP";
        }

        inventory.ChecksSelectedItem();
    }
}
