/*
 * Drives dragging of slot cells: the dragged object is kept in the static draggedObject for the
 * drop target to read, while a shared ghost image follows the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static GameObject draggedObject; 
    Inventory inventory;
    public void OnBeginDrag(PointerEventData eventData)
    {
        draggedObject = gameObject;
        inventory.dragPrefab.SetActive(true);
        // The ghost stops blocking raycasts so the slot under the pointer, not the ghost, receives
        // OnDrop.
        inventory.dragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = false;
        if (draggedObject.GetComponent<currentItem>())
        {
            int I = draggedObject.GetComponent<currentItem>().index;
            inventory.dragPrefab.GetComponent<Image>().sprite = inventory.item[I].Icon;
            if(inventory.item[I].countItem > 1)
            {
                inventory.dragPrefab.transform.GetChild(0).GetComponent<Text>().text = inventory.item[I].countItem.ToString();
            }
            else
            {
                inventory.dragPrefab.transform.GetChild(0).GetComponent<Text>().text = null;
            }
            // An empty slot has no icon, so the drag is cancelled and drop targets see
            // draggedObject as null.
            if(inventory.dragPrefab.GetComponent<Image>().sprite == null)
            {
                draggedObject = null;
                inventory.dragPrefab.SetActive(false);
            }
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        inventory.dragPrefab.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The EventSystem delivers OnDrop to the target before OnEndDrag here, so the target still
        // sees draggedObject.
        draggedObject = null;
        inventory.dragPrefab.SetActive(false);
        inventory.dragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    private void Awake()
    {
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
    }
}
