/*
 * Drop target for the repair slot. When empty, it accepts an inventory item whose id the current
 * station lists and moves a copy into RepairItem. It then clears the inventory slot, shows the
 * item's durability and asks MainRepair to show the price. A filled slot ignores drops.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class repairCell : MonoBehaviour, IDropHandler
{
    public Item RepairItem;
    public MainRepair repair;
    public bool InsertedItem;

    public void OnDrop(PointerEventData eventData) {
  
        Inventory thisinven = FindObjectOfType<Inventory>();
        GameObject obj = drag.draggedObject;
        if (obj == null)
            return;

        currentItem OtherCell = obj.GetComponent<currentItem>();
        if (OtherCell && !InsertedItem)
        {
            // The station is read through repair.repairStation, so OpenRepair must have run before
            // any drop.
            for (int i = 0; i < repair.repairStation.AcceptedId.Length; i++)
            {
                if (thisinven.item[OtherCell.index].id == repair.repairStation.AcceptedId[i])
                {
                  
                        Item item = thisinven.item[OtherCell.index];
                        Item newitem = new Item();
                        newitem.itemDmg = new ItemDamages();
                        newitem.SetPropertis(item);
                        // The inventory slot is replaced with a fresh Item, so the item lives only
                        // in the repair slot.
                        thisinven.item[OtherCell.index] = new Item();
                        RepairItem = newitem;
                        repair.repairUI.DisplayRepairCell(RepairItem.Icon,
                            RepairItem.nameItem,
                            RepairItem.itemDmg.MaxDamage,
                            RepairItem.itemDmg.Damage);
                    thisinven.DisplayItems();
                    InsertedItem=true;
                    // InsertItem runs after InsertedItem is set, because it shows the price only
                    // for a filled slot.
                    repair.InsertItem();
                }
            }
        
        }
    }
}
