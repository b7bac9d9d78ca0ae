/*
 * The drag source for a container slot. Begin drag records this object in drag.draggedObject and
 * shows the shared drag image; an empty slot, or an item with no icon, cancels the drag by
 * clearing draggedObject. OnDrag moves the image with the mouse. OnEndDrag clears the state and
 * restores raycasts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class CreateDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Inventory inventory;
    public GameObject DragPrefab;
    CreateCell createCell;
    public void OnBeginDrag(PointerEventData eventData)
    {
        drag.draggedObject = gameObject;
        DragPrefab.SetActive(true);
        // Turning raycasts off lets the slot under the pointer, not the drag image, receive
        // OnDrop.
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = false;

        if (drag.draggedObject.GetComponent<CreateCell>())
        {
            if(createCell.Create.SelectedCreate.items[createCell.index].id != 0)
            {
                // The icon goes onto the inventory's drag image; a null sprite cancels the drag.
                inventory.dragPrefab.GetComponent<Image>().sprite = createCell.Create.SelectedCreate.items[createCell.index].Icon;
                if (inventory.dragPrefab.GetComponent<Image>().sprite == null)
                {
                    drag.draggedObject = null;
                    DragPrefab.SetActive(false);
                    return;
                }
            }
            else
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
        // Unity's event system sends OnDrop before OnEndDrag, so the target still sees
        // draggedObject before it is cleared here.
        drag.draggedObject = null;
        DragPrefab.SetActive(false);
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    /// <summary>
    /// Awake caches the cell and inventory before any drag callback can use them.
    /// </summary>
    private void Awake()
    {
        createCell = GetComponent<CreateCell>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
    }
}
