/*
 * Lets the player drag the item back out of the repair slot. A drag starts only when the slot is
 * filled; the shared drag.draggedObject marks this slot as the source, and the drag image follows
 * the mouse. Ending the drag clears that marker and redraws the repair panel's inventory grid.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class RepairDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Inventory inventory;

    public GameObject DragPrefab;

    private repairCell RepireCell;


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!RepireCell.InsertedItem)
            return;
            drag.draggedObject = this.gameObject;

            DragPrefab.SetActive(true);
            // Turning off raycast blocking lets the pointer reach the drop targets underneath the
            // drag image.
            DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = false;

            if (drag.draggedObject.GetComponent<repairCell>() && RepireCell.RepairItem != null)
            {
                inventory.dragPrefab.GetComponent<Image>().sprite = RepireCell.RepairItem.Icon;
            // With no icon there is nothing to show, so the drag is cancelled by clearing the
            // source and hiding the image.
            if (inventory.dragPrefab.GetComponent<Image>().sprite == null)
            {
                drag.draggedObject = null;
                DragPrefab.SetActive(false);
            }
        }
     


    

        
    }

    public void OnDrag(PointerEventData eventData)
    {
        DragPrefab.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Unity calls OnDrop before OnEndDrag, so drop targets still see the source. Redrawing
        // here shows whatever the drop moved.
        drag.draggedObject = null;
        DragPrefab.SetActive(false);
        RepireCell.repair.repairUI.DisplayItems(RepireCell.repair.inven);
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

 
    void Awake()
    {
        RepireCell = GetComponent<repairCell>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
    }
}
