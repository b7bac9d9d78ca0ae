/*
 * Copies a chest's item slots into SavedItem records and back. Slots with id 0 keep only their id
 * and count, and their damage and spell fields stay at 0.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChestSave
{

    public List<SavedItem> items;
    public ChestSave(Create chest)
    {
        items = new List<SavedItem>();
        for (int i = 0; i < chest.items.Count; i++)
        {
            items.Add(new SavedItem());
            items[i].ItemID = chest.items[i].id;
            items[i].ItemCount = chest.items[i].countItem;
            // Damage and spell data are read only for non-empty slots.
            if (chest.items[i].id != 0)
            {
                items[i].Amount = chest.items[i].itemDmg.Damage;
                items[i].MaxAmount = chest.items[i].itemDmg.MaxDamage;
                items[i].SpellLevel = chest.items[i].spells.SpellLevel;
            }

        }

    }
    /// <summary>
    /// Writes every field of each saved slot by index, so the chest needs at least as many slots as
    /// were saved, each with itemDmg and spells present.
    /// </summary>
    public void LoadCreate(Create create)
    {
        for (int i = 0; i < items.Count; i++)
        {

            create.items[i].id = items[i].ItemID;
            create.items[i].countItem = items[i].ItemCount;
            create.items[i].itemDmg.Damage = items[i].Amount;
            create.items[i].itemDmg.MaxDamage = items[i].MaxAmount;
            create.items[i].spells.SpellLevel = items[i].SpellLevel;

        }
    }
}
[System.Serializable]
public class SavedItem
{
    public int ItemID;
    public int ItemCount;
    public int Amount;
    public int MaxAmount;
    public int SpellLevel;
}
