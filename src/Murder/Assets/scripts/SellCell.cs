/*
 * Drop target for one sell slot. It accepts either an inventory cell or another sell slot as the
 * source, found through the shared drag.draggedObject. The item is copied into a new Item and
 * either merged into a matching stackable stack or placed in an empty slot, and the source is then
 * cleared. A drop onto an occupied slot that cannot merge changes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SellCell : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// The slot's position in sell.items, set by SellUI at start.
    /// </summary>
    public int index;

    [HideInInspector]
    public sell Sell;

    
    private void Start()
    {
        Sell = FindObjectOfType<sell>();
    }
    public void OnDrop(PointerEventData eventData)
    {

        Inventory thisinven = FindObjectOfType<Inventory>();
        GameObject obj = drag.draggedObject;
        if (obj == null) 
            return;

        currentItem invenItem = obj.GetComponent<currentItem>();
        if (invenItem)
        {
            Item item = thisinven.item[invenItem.index];
            // The copy made through SetPropertis keeps the slot from sharing the inventory's Item
            // object; itemDmg is created before copying.
            Item newitem = new Item();
            newitem.itemDmg = new ItemDamages();
            newitem.SetPropertis(item);

            // Merging adds the whole source count: a stack of 3 dropped on a stack of 4 with the
            // same id gives 7.
            if (item.id == Sell.items[index].id&&Sell.items[index].IsStackable==true)
            {
                Sell.items[index].countItem = Sell.items[index].countItem + newitem.countItem;
                thisinven.item[invenItem.index] = new Item();
            }
            else if(Sell.items[index].id==0)
            {
                thisinven.item[invenItem.index] = new Item();
                
                Sell.items[index] = newitem;
            }


            thisinven.DisplayItems();
        }




        if (obj.GetComponent<SellCell>())
        {
            SellCell otherCell = obj.GetComponent<SellCell>();
            Item item = Sell.items[otherCell.index];
            Item newitem = new Item();
            newitem.itemDmg = new ItemDamages();
            newitem.SetPropertis(item);
            // The index check stops a slot merging with itself, which would double its count and
            // then clear it.
            if (item.id == Sell.items[index].id && Sell.items[index].IsStackable == true && this.index!=otherCell.index)
            {
                Sell.items[index].countItem = Sell.items[index].countItem + newitem.countItem;
                Sell.items[otherCell.index] = new Item();
            }
            else if (Sell.items[index].id == 0)
            {
                Sell.items[otherCell.index] = new Item();
                Sell.items[index] = newitem;
            }
            thisinven.DisplayItems();
        }

    }
    
}
