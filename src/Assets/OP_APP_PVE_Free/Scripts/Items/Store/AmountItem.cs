/*
 * Counts down the uses of an equipped item. Each DeleteAmount call lowers Amount by one and lowers
 * Damage by one on equipped inventory entries whose id is IDInventory. Once Amount reaches zero,
 * and unless NoDeleting is set, the hands are cleared, those equipped entries are replaced with
 * new empty items, and the inventory redraws.
 */
using UnityEngine;
public class AmountItem : MonoBehaviour
{
    public int Amount;
    public int IDInventory;
    public bool NoDeleting;
    public void DeleteAmount()
    {
        Amount -= 1;
        Inventory inven = FindObjectOfType<Inventory>();
        for (int i = 0; i < inven.item.Count; i++)
        {
            if (inven.item[i].id == IDInventory)
            {
                if (inven.item[i].Equiped == true)
                {
                    inven.item[i].itemDmg.Damage -= 1;
                }
            }
        }
        if (Amount <= 0)
        {
            if (NoDeleting == false)
            {
                FindObjectOfType<Hands>().DeleteAllinHands();
                for (int i = 0; i < inven.item.Count; i++)
                {
                    if (inven.item[i].id == IDInventory)
                    {
                        if (inven.item[i].Equiped == true)
                        {
                            inven.item[i] = new Item();
                        }
                    }
                }
                inven.DisplayItems();
            }
        }
    }
}
