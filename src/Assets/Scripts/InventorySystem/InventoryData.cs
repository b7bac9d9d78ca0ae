/*
 * Stores the inventory as parallel lists, one entry per slot at the same index, plus the money
 * total. On load each non-empty slot is rebuilt from the prefab whose child index is the item id
 * minus one. The saved count, durability and spell level are then applied on top.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InventoryData
{ 

    public List<int> itemsID;
    public List<int> CountItem;
    public List<bool> Equiped;
    public List<int> Amount;
    public List<int> MaxAmount;
    public List<int> SpellsLevel;
    public int money; 

   public InventoryData(Inventory inven)
    {
        itemsID = new List<int>();
        CountItem = new List<int>();
        Equiped = new List<bool>();
        Amount = new List<int>();
        MaxAmount = new List<int>();
        SpellsLevel = new List<int>(); 
        for (int i = 0; i < inven.item.Count; i++)
        {
                       
                itemsID.Add(inven.item[i].id);
                CountItem.Add(inven.item[i].countItem);
                Equiped.Add(inven.item[i].Equiped);
                // Empty slots (id 0) get zeros so every list keeps the same length.
                if (inven.item[i].id != 0)
                {
                Amount.Add(inven.item[i].itemDmg.Damage);
                MaxAmount.Add(inven.item[i].itemDmg.MaxDamage);
                SpellsLevel.Add(inven.item[i].spells.SpellLevel);
                }
                else
                {
                Amount.Add(0);
                MaxAmount.Add(0);
                SpellsLevel.Add(0);
                }
                        
        }
        money = inven.money;
    }
    public Inventory LoadInven(Inventory inven)
    {
        
        for(int i = 0; i < itemsID.Count; i++)
        {
                // Empty saved slots leave the inventory slot as it is.
                if (itemsID[i] != 0)
                {
                    // Ids are one-based against PrefabsParent children: id 3 reads child 2.
                    Item DefItem = inven.PrefabsParent.transform.GetChild(itemsID[i] - 1).GetComponent<Item>();
                    inven.item[i] = new Item();
                    inven.item[i].itemDmg = new ItemDamages();
                    // Prefab defaults come first; the saved values below then overwrite them.
                    inven.item[i].SetPropertis(DefItem);
                    inven.item[i].spells.SpellLevel = SpellsLevel[i];
                    inven.item[i].countItem = CountItem[i];
                    inven.item[i].itemDmg.Damage = Amount[i];
                    inven.item[i].itemDmg.MaxDamage = MaxAmount[i];
                    // The equip event is replayed only for items saved as equipped that also have
                    // AlwaysEquip set.
                    if (Equiped[i] && inven.item[i].AlwaysEquip)
                    {
                    inven.item[i].LeftEvent.Invoke();
                    inven.item[i].Equiped = true;
                    }

                }
        }
        inven.ChecksSelectedItem();
        inven.DisplayItems();
        inven.money = money;
        return inven;
    }
}
