/*
 * Holds the registered world items and the saved records for them. SaveItems asks each live
 * ItemPos to append its record to ItemsInMap, and LoadItems spawns a prefab copy for each record
 * and then empties the list. ItemStorage turns the records into parallel lists for serialization,
 * and LoadPos rebuilds record i from them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPosManager : MonoBehaviour
{
    /// <summary>
    /// Filled by ItemPos.Save and by the loader; emptied at the end of LoadItems.
    /// </summary>
    public List<ItemPosValues> ItemsInMap;
    /// <summary>
    /// ItemPos components add themselves here in Start.
    /// </summary>
    public List<ItemPos> Items;
    public void AddItem(ItemPosValues item)
    {
        ItemsInMap.Add(item);
        
    }
    public void AddItemPos(ItemPos item)
    {
        Items.Add(item);
    }

    public void LoadItems()
    {
        Inventory inven = FindObjectOfType<Inventory>();
        for (int i = 0; i < ItemsInMap.Count; i++)
        {
            
            // Item ids are one-based, so id n uses PrefabsParent child n - 1.
            Item DefItem = inven.PrefabsParent.transform.GetChild(ItemsInMap[i].id-1).GetComponent<Item>();
            GameObject item = Instantiate(inven.PrefabsParent.transform.GetChild(ItemsInMap[i].id -1).gameObject, new Vector3(ItemsInMap[i].x, ItemsInMap[i].y, ItemsInMap[i].z), Quaternion.identity);
            Item item1 = item.GetComponent<Item>();
            item1.itemDmg = new ItemDamages();
            item1.SetPropertis(DefItem);
            item1.spells.SpellLevel = ItemsInMap[i].SpellLevel;
            item1.countItem = ItemsInMap[i].countItem;
            item1.itemDmg.Damage = ItemsInMap[i].damage;
            item1.itemDmg.MaxDamage = ItemsInMap[i].MaxDamage;
            // The spawned copy gets an ItemPos, whose Start registers it so the next save includes
            // it.
            item.AddComponent<ItemPos>();
        }
        // Clearing keeps the loaded records from being spawned again or saved alongside the fresh
        // records on the next save.
        ItemsInMap = new List<ItemPosValues>();
    }
    public void SaveItems()
    {
        for(int i = 0; i < Items.Count; i++)
        {
            // Null entries are skipped, so items destroyed after registering are not saved.
            if(Items[i] != null)
            {
                Items[i].Save();
            }
        }
    }
}
[System.Serializable]
public class ItemStorage
{
    public List<int> Itemids;
    public List<int> Damages;
    public List<int> MaxDamage;
    public List<int> Count;
    public List<int> SpellLevel;
    public List<float> xPos;
    public List<float> yPos;
    public List<float> zPos;
    public ItemStorage(List<ItemPosValues> items)
    {
        Itemids = new List<int>();
        Damages = new List<int>();
        MaxDamage = new List<int>();
        Count = new List<int>();
        SpellLevel = new List<int>();
        xPos = new List<float>();
        yPos = new List<float>();
        zPos = new List<float>();
        for (int i = 0; i < items.Count; i++)
        {
            Itemids.Add(items[i].id);
            Damages.Add(items[i].damage);
            MaxDamage.Add(items[i].MaxDamage);
            Count.Add(items[i].countItem);
            SpellLevel.Add(items[i].SpellLevel);
            xPos.Add(items[i].x);
            yPos.Add(items[i].y);
            zPos.Add(items[i].z);
        }
    }
    /// <summary>
    /// Reads index i of every list; all the lists have the same length because the constructor adds
    /// to each one once per record.
    /// </summary>
    public ItemPosValues LoadPos(int i)
    {
        return new ItemPosValues { id = Itemids[i], damage = Damages[i], MaxDamage = MaxDamage[i], countItem = Count[i], SpellLevel = SpellLevel[i], x = xPos[i], y = yPos[i], z = zPos[i] };
    }
    
}
