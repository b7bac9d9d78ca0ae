/*
 * Holds a watering can. A left click on a Plant within 3 units of the screen centre adds Water to
 * it, spends one use and refreshes the inventory. PickUp reloads the remaining uses from the
 * equipped inventory entry that matches IdInInventory.
 */
using UnityEngine;

public class Watering : MonoBehaviour
{
    public int Water;
    public AmountItem amount;
    public int IdInInventory;

    public void PickUp()
    {
        Inventory inventory = FindObjectOfType<Inventory>();

        for (int i = 0; i < inventory.item.Count; i++)
        {
            if (inventory.item[i].id == IdInInventory && inventory.item[i].Equiped)
            {
                amount.Amount = inventory.item[i].itemDmg.Damage;
            }
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)), out var hit, 3f))
            {
                // An Amount of zero blocks watering entirely, so no water is added once the uses
                // run out.
                if (hit.collider.GetComponent<Plant>()&&amount.Amount!=0)
                {
                    hit.collider.GetComponent<Plant>().AddWater(Water);
                    amount.DeleteAmount();
                    FindObjectOfType<Inventory>().DisplayItems();
                }
            }
        }

    }

}
