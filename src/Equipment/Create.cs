/*
 * A container with CountCells slots, each starting as an empty Item. OpenCreate first asks an
 * attached Treasure to unlock if it is still closed. It then hands this container to MainCreate
 * and plays the open sound. DeleteChest spawns a world object at the container's position for each
 * slot that is not empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Create : MonoBehaviour
{
    MainCreate mainCreate;

    public int CountCells;

    public List<Item> items;

    AudioSource AU;
    [SerializeField] AudioClip OpenSound;

    private void Awake()
    {
        AU = GetComponent<AudioSource>();
        mainCreate = FindObjectOfType<MainCreate>();
        items = new List<Item>();
        // CountCells has to be set before Awake, since the list length is fixed here.
        for (int i = 0; i < CountCells; i++)
        {
            items.Add(new Item());
        }
    }

    public void OpenCreate()
    {
        // Containers without Treasure open at once, and an opened Treasure skips the key check.
        if(GetComponent<Treasure>() && !GetComponent<Treasure>().Open)
        {
            if (!GetComponent<Treasure>().OpenTreasure())
            {
                return;
            }
        }

            mainCreate.OpenCreate(GetComponent<Create>());
        AU.PlayOneShot(OpenSound);
    }

    public void DeleteChest()
    {
        Inventory inventory = FindObjectOfType<Inventory>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].id != 0)
            {
                // Item id is one-based against PrefabsParent's children, and id 0 marks an empty
                // slot.
                GameObject clone = Instantiate(inventory.PrefabsParent.transform.GetChild(items[i].id -1).GetComponent<Item>().gameObject);
                Item cloneitem = clone.GetComponent<Item>();
                cloneitem.itemDmg = new ItemDamages();
                cloneitem.SetPropertis(items[i]);
                // Count, durability and spell level are copied after SetPropertis so that the
                // spawned item keeps this slot's values.
                cloneitem.countItem = items[i].countItem;
                cloneitem.itemDmg.Damage = items[i].itemDmg.Damage;
                cloneitem.itemDmg.MaxDamage = items[i].itemDmg.MaxDamage;
                cloneitem.spells.SpellLevel = items[i].spells.SpellLevel;
                clone.transform.position = transform.position;
                clone.AddComponent<ItemPos>();
            }
        }
    }
}
