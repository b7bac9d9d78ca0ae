/*
 * Builds and redraws the container window. OpenCreate replaces the old container cells with
 * CellCount new ones numbered from 0, gives each the shared drag image, numbers the backpack cells
 * by sibling order and shows the panel. DisplayItems draws both lists the same way, slot by slot.
 * Each slot's child 0 is the item image, whose own child 0 holds the count Text, and child 2 is
 * the durability slider. An empty slot hides all three.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CreateUI : MonoBehaviour
{
    public Transform CreateCellParent;
    public Transform CellParent;
    public GameObject CreatePanel;
    public GameObject CellPrefab;
    public GameObject DragPrefab;
    public void OpenCreate(int CellCount)
    {
        // Destroyed children stay until the end of the frame and keep the lowest sibling indices,
        // so until then the new cells sit after them.
        for (int i = 0; i < CreateCellParent.childCount; i++)
        {
            Destroy(CreateCellParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < CellCount; i++)
        {
            GameObject clone = Instantiate(CellPrefab, CreateCellParent);
            clone.GetComponent<CreateCell>().index = i;
            // Every cell drags with the same shared image object.
            clone.GetComponent<CreateDrag>().DragPrefab = DragPrefab;
        }

        for (int i = 0; i < CellParent.childCount; i++)
        {
            // Backpack cell i maps to inventory.item[i] by its position under CellParent.
            CellParent.GetChild(i).GetComponent<currentItem>().index = i;
        }
        CreatePanel.SetActive(true);
    }

    public void CloseCreate()
    {
        CreatePanel.SetActive(false);
    }

    public void DisplayItems(List<Item> items, List<Item> InvenItems)
    {
        // Slot i is found by child position, so the container must have at least items.Count
        // children.
        for (int i = 0; i < items.Count; i++)
        {
            Transform Slot = CreateCellParent.transform.GetChild(i);
            Transform Item = Slot.GetChild(0);
            Transform ItemImg = Item.GetChild(0);
            Transform DurabilitySlider = Slot.GetChild(2);
            Text countText = ItemImg.GetComponent<Text>();
            Image ItemSprite = Item.GetComponent<Image>();
            Slider Durability = DurabilitySlider.GetComponent<Slider>();

            if (items[i].id != 0)
            {
                ItemSprite.enabled = true;
                ItemSprite.sprite = items[i].Icon;
                // A MaxDamage of 0 means no durability bar; otherwise Damage is the fill, so 40 of
                // 100 shows a bar at 40.
                if (items[i].itemDmg.MaxDamage > 0)
                {
                    Durability.maxValue = items[i].itemDmg.MaxDamage;
                    Durability.value = items[i].itemDmg.Damage;
                    Durability.gameObject.SetActive(true);
                }
                else Durability.gameObject.SetActive(false);
                // Counts of 1 show no number, so only stacks of two or more are labelled.
                if (items[i].countItem > 1)
                {
                    countText.text = items[i].countItem.ToString();
                }
                else
                {
                    countText.text = null;
                }
            }
            else
            {
                ItemSprite.enabled = false;
                ItemSprite.sprite = null;
                countText.text = null;
                // This is the same object as Durability's, so an empty slot hides its bar.
                DurabilitySlider.gameObject.SetActive(false);
            }
        }

        //displaying backpack
        for (int i = 0; i < InvenItems.Count; i++)
        {
            // The backpack uses the same per-slot logic, indexed by child position under
            // CellParent.
            Transform Slot = CellParent.transform.GetChild(i);
            Transform Item = Slot.GetChild(0);
            Transform ItemImg = Item.GetChild(0);
            Transform DurabilitySlider = Slot.GetChild(2);
            Text countText = ItemImg.GetComponent<Text>();
            Image ItemSprite = Item.GetComponent<Image>();
            Slider Durability = DurabilitySlider.GetComponent<Slider>();

            if (InvenItems[i].id != 0)
            {
                ItemSprite.enabled = true;
                ItemSprite.sprite = InvenItems[i].Icon;
                if (InvenItems[i].itemDmg.MaxDamage > 0)
                {
                    Durability.maxValue = InvenItems[i].itemDmg.MaxDamage;
                    Durability.value = InvenItems[i].itemDmg.Damage;
                    Durability.gameObject.SetActive(true);
                }
                else Durability.gameObject.SetActive(false);
                // Single items again show no count.
                if (InvenItems[i].countItem > 1)
                {
                    countText.text = InvenItems[i].countItem.ToString();
                }
                else
                {
                    countText.text = null;
                }
            }
            else
            {
                ItemSprite.enabled = false;
                ItemSprite.sprite = null;
                countText.text = null;
                DurabilitySlider.gameObject.SetActive(false);
            }
        }

    }
}
