/*
 * Renders the selling screen: the sell slots from sell.items, the player's inventory grid with
 * counts and durability, and the total the sale will pay. Start numbers every inventory cell and
 * every sell slot by its child position. These indexes are what SellCell and the drag handlers use
 * to address the two lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SellUI : MonoBehaviour
{

    public Transform SellCellParent;
    public Transform CellParent;
    public TextMeshProUGUI GoldText;
    private void Start()
    {
        for (int i = 0; i < CellParent.childCount; i++)
        {
            CellParent.GetChild(i).GetComponent<currentItem>().index = i;
        }

        for (int i = 0; i < SellCellParent.childCount; i++)
        {
            SellCellParent.GetChild(i).GetComponent<SellCell>().index = i;
        }

    }


    public void DisplayItems(List<Item> items, List<Item> InvenItems, int Gold)
    {

        // The loop runs over the slot children, so items must hold at least as many entries as
        // SellCellParent has children.
        for (int i = 0; i < SellCellParent.childCount; i++)
        {
            Transform BG = SellCellParent.transform.GetChild(i).GetChild(0);
            Transform CountHolder = BG.GetChild(0);

            Text CountText = CountHolder.GetComponent<Text>();
            Image Icon = BG.GetComponent<Image>();

            if (items[i].id != 0)
            {
                Icon.enabled = true;
                Icon.sprite = items[i].Icon;

                if (items[i].countItem > 1)
                {
                    CountText.text = items[i].countItem.ToString();
                }
                else
                {
                    CountText.text = null;
                }


            }
            else
            {
                Icon.enabled = false;
                Icon.sprite = null;
                CountText.text = null;

            }
        }

        // Inventory cells use the same layout as in the other panels: background with count text
        // at child 0, slider at child 2.
        for (int i = 0; i < InvenItems.Count; i++)
        {

            Transform Cell = CellParent.transform.GetChild(i);
            Transform BG = Cell.GetChild(0);
            Transform CountHolder = BG.GetChild(0);
            Transform Slider = Cell.GetChild(2);
            Text CountText = CountHolder.GetComponent<Text>();
            Image Icon = BG.GetComponent<Image>();
            Slider Durability = Slider.GetComponent<Slider>();

            if (InvenItems[i].id != 0)
            {
                Icon.enabled = true;
                Icon.sprite = InvenItems[i].Icon;
                // Only a positive MaxDamage shows a durability bar.
                if (InvenItems[i].itemDmg.MaxDamage>0) {
                    Durability.maxValue = InvenItems[i].itemDmg.MaxDamage;
                    Durability.value = InvenItems[i].itemDmg.Damage;
                    Slider.gameObject.SetActive(true);
                }
                else Slider.gameObject.SetActive(false);

                if (InvenItems[i].countItem > 1)
                {
                    CountText.text = InvenItems[i].countItem.ToString();
                }
                else
                {
                    CountText.text =null;
                }
            }
            else
            {
                Icon.enabled = false;
                Icon.sprite = null;
                CountText.text = null;
                Slider.gameObject.SetActive(false);
            }
        }

        // Shows the pending payout with a plus sign, so 120 reads Gold:+120.
        GoldText.text = "Gold:+" + Gold.ToString();
    }


}
