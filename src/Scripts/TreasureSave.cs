/*
 * Saves and restores treasure chests under a two-level hierarchy of groups and chests. Save
 * records, for each chest whose second child has a Create component, its contents and the Treasure
 * flags Filled and Open, in three parallel lists that share one index. LoadTreasure walks the same
 * hierarchy in the same order and reads the lists by that index. The scene must therefore hold the
 * same chests in the same order as when saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureSave : MonoBehaviour
{
	public Transform TreasureParent;
    public TreasureSaveStorage Save()
    {
        TreasureSaveStorage storage = new TreasureSaveStorage();
        storage.TreasureSaves = new List<ChestSave>();
        storage.ItemSpawns = new List<bool>();
        storage.opened = new List<bool>();
        for (int i = 0; i < TreasureParent.childCount; i++)
        {
            for (int b = 0; b < TreasureParent.GetChild(i).childCount; b++)
            {
                // Chests without a Create component add nothing, so all three lists stay the same
                // length.
                if (TreasureParent.GetChild(i).GetChild(b) .GetChild(1).GetComponent<Create>())
                {
                   
                    storage.TreasureSaves.Add(new ChestSave(TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Create>()));
                   
                    storage.ItemSpawns.Add(TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Treasure>().Filled);
                    storage.opened.Add(TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Treasure>().Open);
                }
            }
        }
        return storage;
    }
    public void LoadTreasure(TreasureSaveStorage storage)
    {
        int count = 0;
        for (int i = 0; i < TreasureParent.childCount; i++)
        {
            for (int b = 0; b < TreasureParent.GetChild(i).childCount; b++)
            {
                // Once the saved entries run out, any further chests in the scene keep their
                // current state.
                if (storage.TreasureSaves.Count > count)
                {
                    if (TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Create>())
                    {
                        Create Chest = TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Create>();
                        TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Treasure>().Filled = storage.ItemSpawns[count];
                        TreasureParent.GetChild(i).GetChild(b).GetChild(1).GetComponent<Treasure>().Open = storage.opened[count];
                        // Slots are walked up to the live chest's CountCells, and the saved items
                        // list is read with the same slot index.
                        for (int c = 0; c < Chest.CountCells; c++)
                        {
                            // An ItemID of 0 marks an empty slot and leaves it as it is; other ids
                            // are 1-based indices into the prefab parent, so id 3 loads child 2.
                            if (storage.TreasureSaves[count].items[c].ItemID != 0)
                            {
                                Item SaveItem = Inventory.PrefabsParentStatic.transform.GetChild(storage.TreasureSaves[count].items[c].ItemID - 1).GetComponent<Item>();
                                Chest.items[c].SetPropertis(SaveItem);
                                Chest.items[c].countItem = storage.TreasureSaves[count].items[c].ItemCount;
                                Chest.items[c].itemDmg.Damage = storage.TreasureSaves[count].items[c].Amount;
                                Chest.items[c].itemDmg.MaxDamage = storage.TreasureSaves[count].items[c].MaxAmount;
                                Chest.items[c].spells.SpellLevel = storage.TreasureSaves[count].items[c].SpellLevel;
                            }
                        }
                        // The index advances only for chests that consumed a saved entry, matching
                        // how Save appended them.
                        count++;
                    }
                }
            }
        }
    }
}
[System.Serializable]
public class TreasureSaveStorage
{
    public List<ChestSave> TreasureSaves;
    public List<bool> ItemSpawns;
    public List<bool> opened;
}
