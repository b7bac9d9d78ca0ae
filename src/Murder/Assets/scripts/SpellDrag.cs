/*
 * Lets the player drag the item out of the enchant slot. A drag starts only when the slot is
 * filled; it marks this slot in drag.draggedObject, the image follows the mouse, and the drag is
 * cancelled if the item has no icon. Ending the drag clears the marker and redraws the spell
 * panel's inventory grid.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class SpellDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Inventory inventory;

    public GameObject DragPrefab;

    private SpellCell SpellCell;


    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!SpellCell.InsertedItem)
            return;
        drag.draggedObject = this.gameObject;

        DragPrefab.SetActive(true);
        // Raycasts pass through the drag image so drop targets underneath receive the drop.
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = false;

        if (drag.draggedObject.GetComponent<SpellCell>() && SpellCell.SpellingItem != null)
        {
            inventory.dragPrefab.GetComponent<Image>().sprite = SpellCell.SpellingItem.Icon;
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
        drag.draggedObject = null;
        DragPrefab.SetActive(false);
        // The grid is redrawn after the drop so it shows where the item went.
        SpellCell.spell.SpellUI.DisplayItems(SpellCell.spell.inven);
        DragPrefab.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

 
    void Awake()
    {
        SpellCell = GetComponent<SpellCell>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
    }
}
