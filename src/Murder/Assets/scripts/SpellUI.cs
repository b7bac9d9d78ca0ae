/*
 * Draws the enchant panel: the inventory grid, the inserted item's icon and name, the
 * enchant-level icon, and the materials and gold the next level costs. Start numbers the inventory
 * cells by child position. OpenSpell and CloseSpell switch between this panel and play the same
 * way the repair panel does, including the static Inventory.AnotherPanelOpen flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class SpellUI : MonoBehaviour
{
    public Transform CellParent;
    public GameObject SpellPanel;

    public Image ItemIcon;
    public Image EnchantLevel;

    public TextMeshProUGUI ItemName;
    public TextMeshProUGUI[] textSpellList;

    public Text[] TextCount;
    public Text GoldText;

    public List<Image> ItemIcons;

    public Sprite[] EnchantIcons;

   

    private void Start()
    {
        for (int i = 0; i < CellParent.childCount; i++)
        {
            CellParent.GetChild(i).GetComponent<currentItem>().index = i;
        }

    }


    /// <summary>
    /// Clears the name and every material slot but leaves the item icon and level icon, which
    /// Spelling redraws next.
    /// </summary>
    public void ClearItem()
    {
        ItemName.text = "";
        // TextCount must be at least as long as ItemIcons.
        for (int i = 0; i < ItemIcons.Count; i++)
        {
            TextCount[i].text = "";
            ItemIcons[i].sprite = null;
            ItemIcons[i].enabled = false;
        }

    }


    public void DisplayItems(Inventory inven)
    {
        for (int i = 0; i < inven.item.Count; i++)
        {

            // Cells need the shared layout: background with count text at child 0, durability
            // slider at child 2.
            Transform Cell = CellParent.transform.GetChild(i);
            Transform BG = Cell.GetChild(0);
            Transform CountHolder = BG.GetChild(0);
            Transform Slider = Cell.GetChild(2);
            Text CountText = CountHolder.GetComponent<Text>();
            Image Icon = BG.GetComponent<Image>();
            Slider Durability = Slider.GetComponent<Slider>();

            if (inven.item[i].id != 0)
            {
                Icon.enabled = true;
                Icon.sprite = inven.item[i].Icon;

                if (inven.item[i].countItem > 1)
                {
                    CountText.text = inven.item[i].countItem.ToString();
                }
                else
                {
                    CountText.text = null;
                }

                if (inven.item[i].itemDmg.MaxDamage != 0)
                {
                    Slider.gameObject.SetActive(true);
                    Durability.maxValue = inven.item[i].itemDmg.MaxDamage;
                    Durability.value = inven.item[i].itemDmg.Damage;

                }
                else Slider.gameObject.SetActive(false);

            }
            else
            {
                Icon.enabled = false;
                Icon.sprite = null;
                CountText.text = null;
                Slider.gameObject.SetActive(false);
            }
        }
    }


    public void DisplaySpellCell(Sprite Icon, string NameItem, int SpellLevel, CostSpellItem cost)
    {



        // A null icon only hides the item image; the name, costs and level icon keep their
        // previous content.
        if (Icon != null)
        {
            ItemIcon.sprite = Icon;
            ItemIcon.enabled = true;
            DisplayItemCost(cost);
            ItemName.text = NameItem;
            // EnchantIcons is indexed by level, so it needs a sprite for every level reachable,
            // including the final one shown by DisplayEnchantLevel.
            EnchantLevel.sprite = EnchantIcons[SpellLevel];

        }
        else
        {
            ItemIcon.enabled = false;

        }

    }

    public void DisplayItemCost(CostSpellItem cost)
    {
        var needItems = cost.NeedItems;
        // Each required material fills one icon slot, with its count shown when above one. The
        // next loop hides the remaining slots up to index 2, so at most three materials fit; two
        // materials leave only slot 2 hidden.
        for (int i = 0; i < cost.NeedItems.Length; i++)
        {
            ItemIcons[i].sprite = needItems[i].Icon;
            ItemIcons[i].enabled = true;
            if (cost.NeedCountItems[i] > 1)
            {
                TextCount[i].text = cost.NeedCountItems[i].ToString();
            }
            else
            {
                TextCount[i].text = null;
            }
        }
        for (int i = cost.NeedItems.Length; i < 3; i++)
        {
            ItemIcons[i].enabled = false;
            TextCount[i].text = "";
        }
        GoldText.text = cost.NeedGold.ToString();
    }
    public void DisplayEnchantLevel(int SpellLevel) {
        EnchantLevel.sprite = EnchantIcons[SpellLevel];
    }
    public void OpenSpell(Inventory inven)
    {
        SpellPanel.SetActive(true);
        inven.DownPanel.SetActive(false);
        inven.Point.SetActive(false);
        inven.Player.enabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Inventory.AnotherPanelOpen = true;
    }

    public void CloseSpell(Inventory inven)
    {
        SpellPanel.SetActive(false);
        inven.DownPanel.SetActive(true);
        inven.Point.SetActive(true);
        inven.Player.enabled = true;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Inventory.AnotherPanelOpen = false;
    }
}
