/*
 * Lets a filled sell slot be dragged. It marks this slot as the source in drag.draggedObject and
 * moves the drag image with the mouse. The drag is cancelled at once when the slot is empty or its
 * item has no icon. OnEndDrag clears the marker and restores raycast blocking.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class SellDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Inventory inventory;

    public GameObject DragPrefab;

    private SellCell sellCell;


    public void OnBeginDrag(PointerEventData eventData)
    {
        drag.draggedObject = this.gameObject;

            DragPrefab.SetActive(true);
            // Raycasts pass through the drag image so the slot under the pointer receives the
            // drop.
            DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = false;

            if (drag.draggedObject.GetComponent<SellCell>())
            {
            if (sellCell.Sell.items[sellCell.index].id != 0) {
                inventory.dragPrefab.GetComponent<Image>().sprite = sellCell.Sell.items[sellCell.index].Icon;
                if (inventory.dragPrefab.GetComponent<Image>().sprite == null)
                {
                    drag.draggedObject = null;
                    DragPrefab.SetActive(false);
                    return;
                }
            }
            else
            {
                // The slot is empty, so there is nothing to drag and the source is cleared again.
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
        drag.draggedObject = null;
        DragPrefab.SetActive(false);
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

 
    void Awake()
    {
        sellCell = GetComponent<SellCell>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
    }
}
