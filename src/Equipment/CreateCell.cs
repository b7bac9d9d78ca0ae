/*
 * The drop target for one container slot. It accepts items dragged from an inventory cell
 * (currentItem) or from another container cell (CreateCell). In both cases, a matching stackable
 * item merges its count into this slot and empties the source. An empty target takes the item, and
 * any other pair is left as it was. The matching window then redraws.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CreateCell : MonoBehaviour, IDropHandler
{
    public int index;

    [HideInInspector] public MainCreate Create;

    void Start()
    {
        Create = FindObjectOfType<MainCreate>();
    }

    public void OnDrop(PointerEventData eventData)
    {
        Inventory inventory = FindObjectOfType<Inventory>();

        GameObject dropped = drag.draggedObject;
        // draggedObject is null when CreateDrag cancelled the drag, for example on an empty slot.
        if (dropped == null)
        {
            return;
        }

        currentItem draggIndex = dropped.GetComponent<currentItem>();
        if (draggIndex)
        {
            //.. Me side ..//

            Item draggedItem = inventory.item[draggIndex.index];
            // The copy's count is what gets added when stacking.
            Item itemMe = new Item();
            itemMe.itemDmg = new ItemDamages();
            itemMe.SetPropertis(draggedItem);

            // Stacking example: 3 in this slot plus 2 dropped gives 5, and the inventory slot
            // becomes empty.
            if(draggedItem.id == Create.SelectedCreate.items[index].id && Create.SelectedCreate.items[index].IsStackable)
            {
                Create.SelectedCreate.items[index].countItem += itemMe.countItem;
                inventory.item[draggIndex.index] = new Item();
            }
            else if(Create.SelectedCreate.items[index].id ==0)
            {
                    inventory.item[draggIndex.index] = new Item();
                    Create.SelectedCreate.items[index] = itemMe;
            }

                inventory.DisplayItems();
        }

        if (dropped.GetComponent<CreateCell>())
        {

            CreateCell createCell = dropped.GetComponent<CreateCell>();

            // Without this, a stackable item dropped on its own cell would add its count to itself
            // and then empty the slot.
            if (createCell.index == index)
            {
                return;
            }

            Item draggedItem = Create.SelectedCreate.items[createCell.index];
            Item itemMe = new Item();
            itemMe.itemDmg = new ItemDamages();
            itemMe.SetPropertis(draggedItem);

            if (draggedItem.id == Create.SelectedCreate.items[index].id && Create.SelectedCreate.items[index].IsStackable)
            {
                Create.SelectedCreate.items[index].countItem += itemMe.countItem;
                Create.SelectedCreate.items[createCell.index] = new Item();
            }
            else if (Create.SelectedCreate.items[index].id == 0)
            {
                    Create.SelectedCreate.items[createCell.index] = new Item();
                    Create.SelectedCreate.items[index] = itemMe;
            }

                // Redraws both the container and the backpack.
                Create.DisplayItems();
        }

    }
}
