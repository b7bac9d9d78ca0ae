/*
 * Drives the enchanting panel's UI. It mirrors inventory slots into the cells under CellParent,
 * shows the chosen item's icon, name, enchant level and cost rows, and opens or closes the panel
 * while handing input between the panel and the inventory. Start stamps each cell's currentItem
 * with its child index, so DisplayItems relies on the inventory's item count not exceeding the
 * number of cells. DisplaySpellCell rebuilds the cost rows from NeedItemPrefab on each call.
 * OpenSpell and CloseSpell set the same flags to opposite values, so they are meant to be used as
 * a pair.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;
public class SpellUI : MonoBehaviour
{
    /// <summary>
    /// Each child is one slot cell. Its child 0 is the icon Image and holds a Text child for the
    /// stack amount, and its child 2 holds the durability Slider.
    /// </summary>
    public Transform CellParent;

    public GameObject RepairPanel;
    [Header("ItemInfo")]
    public Image ItemIcon;
    public Text EnchantLevel;
    public Text ItemName;
    [Header("NeedItems")]
    public Text GoldNeedText;
    public GameObject NeedItemPrefab;
    public Transform ItemsParent;
   private void Start()
    {
       // The stamped index equals the child order, so cell i shows, and is looked up as,
       // inven.item[i].
       for (int i = 0;i < CellParent.childCount;i++)
        {
            CellParent.GetChild(i).GetComponent<currentItem>().index = i;
        }
    }
    public void DisplayItems(Inventory inven)
    {
        for (int i = 0; i < inven.item.Count; i++)
        {
            Transform ItemCell = CellParent.transform.GetChild(i);            
            Transform ItemParent = ItemCell.GetChild(0);
            Transform Image = ItemParent.GetChild(0);
            Transform Slider = ItemCell.GetChild(2);
            Text Amount = Image.GetComponent<Text>();
            UnityEngine.UI.Image ItemImg = ItemParent.GetComponent<UnityEngine.UI.Image>();
            UnityEngine.UI.Slider DurabilitySlider = Slider.GetComponent<UnityEngine.UI.Slider>();
            // An id of 0 marks an empty slot, which clears the icon, the amount and the slider.
            if (inven.item[i].id != 0)
            {
                ItemImg.enabled = true;
                ItemImg.sprite = inven.item[i].Icon;
                // A stack of 1 shows no number. A stack of 5 shows "5".
                if (inven.item[i].countItem > 1)
                {
                    Amount.text = inven.item[i].countItem.ToString();
                }
                else
                {
                    Amount.text = null;
                }
                // A MaxDamage of 0 means the item has no durability, so the slider is hidden.
                // Otherwise the slider shows the item's Damage field against MaxDamage.
                if (inven.item[i].itemDmg.MaxDamage != 0)
                {
                    Slider.gameObject.SetActive(true);
                    DurabilitySlider.maxValue = inven.item[i].itemDmg.MaxDamage;
                    DurabilitySlider.value = inven.item[i].itemDmg.Damage;
                }
                else
                {
                    Slider.gameObject.SetActive(false);
                }
            }
            else
            {
                ItemImg.enabled = false;
                ItemImg.sprite = null;
                Amount.text = null;
                Slider.gameObject.SetActive(false);
            }
        }
    }
    public void DisplayEnchantLevel(int level)
    {
        EnchantLevel.enabled = true;
        EnchantLevel.text = "Enchant Level:" + level.ToString();
    }
    public void ClearItem()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and every child gets scheduled for removal.
        for (int i = 0; i < ItemsParent.childCount; i++)
        {
            Destroy(ItemsParent.GetChild(i).gameObject);
        }
    }
    public void DisplaySpellCell(Sprite Icon, string NameItem, int level,CostSpellItem costSpell)
    {
        // A null icon counts as "no item inserted". The panel then shows the prompt text and a
        // gold cost of 0.
        if (Icon != null)
        {
            ItemIcon.sprite = Icon;
            ItemIcon.enabled = true;
            ItemName.text = NameItem;
            EnchantLevel.enabled = true;
            EnchantLevel.text = "Enchant Level:" + level.ToString();
            // The old cost rows are cleared first, so that repeated calls do not pile up rows.
            for (int i = 0;i < ItemsParent.childCount;i++)
            {
                Destroy(ItemsParent.GetChild(i).gameObject);
            }
            for (int i = 0;i < costSpell.NeedItems.Length;i++)
            {
                GameObject Item = Instantiate(NeedItemPrefab, ItemsParent);
                // Need-item ids are 1-based indexes into the prefab parent's children: id 3 reads
                // the icon of child 2. NeedCountItems is read at the same index as NeedItems, so
                // the two arrays are paired by position.
                Item.transform.GetChild(0).GetComponent<Image>().sprite = Inventory.PrefabsParentStatic.transform.GetChild(costSpell.NeedItems[i].id - 1).GetComponent<global::Item>().Icon;
                Item.transform.GetChild(1).GetComponent<Text>().text = costSpell.NeedCountItems[i].ToString();
            }
            GoldNeedText.text = costSpell.NeedGold.ToString();
        }
        else
        {
            ItemIcon.enabled = false;
            ItemName.text = "Insert item";
            EnchantLevel.enabled = false;
            GoldNeedText.text = "0";
        }
    }
    public void OpenSpell(Inventory inven)
    {
        // Opening the panel hides the bottom bar and the point, disables the player component,
        // frees and shows the cursor, and raises the shared AnotherPanelOpen flag.
        RepairPanel.SetActive(true);
        inven.DownPanel.SetActive(false);
        inven.Point.SetActive(false);
        inven.Player.enabled = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Inventory.AnotherPanelOpen = true;
    }
    public void CloseSpell(Inventory inven)
    {      
        // Reverses each change OpenSpell makes and locks and hides the cursor again for gameplay.
        RepairPanel.SetActive(false);
        inven.DownPanel.SetActive(true);
        inven.Point.SetActive(true);
        inven.Player.enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Inventory.AnotherPanelOpen = false;
    }
}
