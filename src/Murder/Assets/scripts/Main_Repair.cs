/*
 * Runs the repair panel. A RepairStation opens it and supplies accepted ids with per-id cost
 * rates. repairCell holds the item dropped into the slot, and RepairUI draws the inventory, the
 * slot, the price and plays the sound. InsertItem shows the price once an item is in the slot, and
 * Repair charges that price and restores durability; both read repairStation, so OpenRepair must
 * run first. Escape or ClosePanel hides the panel and sets Time.timeScale back to 1.
 */
using UnityEngine;

public class MainRepair : MonoBehaviour
{
    public RepairStation repairStation;
    public repairCell RepairCell;
    public RepairUI repairUI;
    public Inventory inven;
    public bool Open;

    private void Update()
    {
        if (Open && Input.GetKeyDown(KeyCode.Escape))
        {
            Open = false;
            ClosePanel();
        }
    }
    /// <summary>
    /// The station is stored after the UI calls. With no item in the slot, a null icon makes
    /// DisplayRepairCell show its empty placeholder.
    /// </summary>
    public void OpenRepair(RepairStation station) {
        Open = true;
        repairUI.DisplayItems(inven);
        repairUI.OpenRepair(inven);
        repairStation = station;

        if (!RepairCell.InsertedItem)
        {
            repairUI.DisplayRepairCell(null,null,0,0);
        }
    }


    public void InsertItem()
    {
        if (RepairCell.InsertedItem)
        {
            // The price is the matching rate times the missing durability, truncated to int: rate
            // 2.5, MaxDamage 100 and Damage 60 give 2.5*40 = 100. If an id appears twice in
            // AcceptedId, the later entry's price is the one left on screen.
            for (int i = 0; i < repairStation.AcceptedId.Length; i++)
            {
                if (repairStation.AcceptedId[i] == RepairCell.RepairItem.id)
                {
                   repairUI.DisplayNeedGold(
                        (int)(repairStation.CostRepair[i] * (RepairCell.RepairItem.itemDmg.MaxDamage - RepairCell.RepairItem.itemDmg.Damage))
                        );
                }
            }
        }
    }
    public void Repair()
    {
        if (RepairCell.InsertedItem)
        {
            for (int i = 0; i < repairStation.AcceptedId.Length; i++)
            {
                // Repair needs both a matching id and enough money. The same truncated price is
                // computed here and again in the deduction below, so the three expressions must
                // stay identical.
                if (repairStation.AcceptedId[i] == RepairCell.RepairItem.id && inven.money >= (int)(repairStation.CostRepair[i] * (RepairCell.RepairItem.itemDmg.MaxDamage - RepairCell.RepairItem.itemDmg.Damage))) {
                    inven.hands.DeleteAllinHands();
                    inven.CheckGold(-(int)(repairStation.CostRepair[i] * (RepairCell.RepairItem.itemDmg.MaxDamage - RepairCell.RepairItem.itemDmg.Damage)), false);
                    // Setting Damage equal to MaxDamage fills the durability bar, so Damage acts
                    // as remaining durability and the next price for this item is zero.
                    RepairCell.RepairItem.itemDmg.Damage = RepairCell.RepairItem.itemDmg.MaxDamage;
                   repairUI.DisplayRepairCell(RepairCell.RepairItem.Icon, 
                       RepairCell.RepairItem.nameItem, 
                       RepairCell.RepairItem.itemDmg.MaxDamage, 
                       RepairCell.RepairItem.itemDmg.Damage);
                    repairUI.PlaySound();
                }
            }
        }
    }

    public void ClosePanel()
    {
        Open = false;
        Time.timeScale = 1;
        repairUI.CloseRepair(inven);
    }
}
