/*
 * Locks a chest behind a key item and fills its empty cells with random loot. One second after
 * Start, FillChest runs unless Filled is already set. It rolls each empty cell of the Create
 * component against DropChance, then picks a drop entry. OpenTreasure consumes one matching key
 * from the inventory and marks the chest Open.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TreasureDrop
{
    public int DropID;
    public int MaxCount;
    public int MinCount;
    public int Chance;
}

public class Treasure : MonoBehaviour
{
    Create TreasureChest;

    public TreasureDrop[] Drop;

    public int DropChance;

    public bool Open;

    public int KeyID;

    AudioSource AU;
    public AudioClip OpenTreasureSound;
    public AudioClip OpenTreasureSoundFalse;
    public bool Filled;

    private void Start()
    {
        AU = GetComponent<AudioSource>();
        StartCoroutine(WaitFill());
    }

    public bool OpenTreasure()
    {
        Inventory inventory = FindObjectOfType<Inventory>();
        for (int i = 0; i < inventory.item.Count; i++)
        {
            if (inventory.item[i].id == KeyID)
            {
                // The last key frees the slot by putting an empty Item there; otherwise the stack
                // shrinks by one.
                if(inventory.item[i].countItem == 1)
                    inventory.item[i] = new Item();
                else
                    inventory.item[i].countItem--;
                Open = true;
                AU.PlayOneShot(OpenTreasureSound);
                inventory.DisplayItems();
                return true;
            }
        }
        // No key found: a failure sound plays and false is returned, so Create stays closed.
        AU.PlayOneShot(OpenTreasureSoundFalse);
        return false;
    }

    IEnumerator WaitFill()
    {
        yield return new WaitForSeconds(1f);
        if(!Filled)
            FillChest();
    }
    void FillChest()
    {
        TreasureChest = GetComponent<Create>();
        for (int i = 0; i < TreasureChest.CountCells; i++)
        {
            if (TreasureChest.items[i].id == 0 && Random.Range(0, 100) < DropChance)
            {
                int itemId,Chance;
                // An entry is drawn uniformly and accepted only if a 0–99 roll is below its
                // Chance, so an entry with Chance 50 is kept five times as often as one with
                // Chance 10.
                do
                {
                    Chance = Random.Range(0, 100);
                    itemId = Random.Range(0, Drop.Length);

                } while (Chance >= Drop[itemId].Chance);
                // DropID is one-based against the prefab children: DropID 3 reads child 2.
                Item SelectedItem = Inventory.PrefabsParentStatic.transform.GetChild(Drop[itemId].DropID - 1).GetComponent<Item>();
                Item item = new Item();
                item.SetPropertis(SelectedItem);
                // Integer Random.Range excludes its max, so the +1 makes MaxCount reachable; with
                // Min 1 and Max 3 the count is 1, 2 or 3.
                item.countItem = Random.Range(Drop[itemId].MinCount , Drop[itemId].MaxCount + 1);
                TreasureChest.items[i] = item;
            }
        }
        Filled = true;
    }
}
