/*
 * Draws the repair panel. It mirrors the inventory into a grid of cells, shows the slotted item
 * with a durability slider, prints the repair price and plays the repair clip. OpenRepair and
 * CloseRepair switch between this panel and normal play. They toggle the panel, the inventory's
 * bottom panel, Point and the Player component, the cursor, and the static
 * Inventory.AnotherPanelOpen flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairUI : MonoBehaviour
{
    public Transform CellParent;
    public GameObject RepairPanel;

    public Image ItemIcon;
    public Slider DamageSlider;

    public Text ItemName;
    public Text GoldNeedText;

    [SerializeField] private AudioSource AU;
    [SerializeField] private AudioClip RepairClip;


    private void Start()
    {
        // Each cell's currentItem is numbered by its child position, so drops can address the
        // matching inventory slot.
        for (int i = 0; i < CellParent.childCount; i++)
        {
            CellParent.GetChild(i).GetComponent<currentItem>().index = i;
        }

    }

    public void DisplayItems(Inventory inven)
    {
        for (int i = 0; i < inven.item.Count; i++)
        {

            // CellParent needs at least as many children as the inventory has items. Each cell
            // keeps its icon background, with the count text inside it, at child 0 and its
            // durability slider at child 2.
            Transform Cell = CellParent.transform.GetChild(i);
            Transform BG = Cell.GetChild(0);
            Transform CountHolder = BG.GetChild(0);
            Transform Slider = Cell.GetChild(2);
            Text CountText = CountHolder.GetComponent<Text>();
            Image Icon = BG.GetComponent<Image>();
            Slider Durability = Slider.GetComponent<Slider>();

            // An id of 0 marks an empty slot, which is drawn with no icon, count or slider.
            if (inven.item[i].id != 0)
            {
                Icon.enabled = true;
                Icon.sprite = inven.item[i].Icon;

                // A count is printed only for stacks larger than one.
                if (inven.item[i].countItem > 1)
                {
                    CountText.text = inven.item[i].countItem.ToString();
                }
                else
                {
                    CountText.text = null;
                }

                // Items with a MaxDamage of 0 have no durability, so the slider is hidden.
                if (inven.item[i].itemDmg.MaxDamage!=0)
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
    public void DisplayRepairCell(Sprite Icon, string NameItem, int MaxDamage, int Damage)
    {
        // A null icon means the slot is empty, so the placeholder text is shown instead of item
        // details.
        if (Icon!=null)
        {
            ItemIcon.sprite = Icon;
            ItemIcon.enabled = true;
            ItemName.text = NameItem;
            DamageSlider.gameObject.SetActive(true);
            DamageSlider.maxValue = MaxDamage;
            DamageSlider.value = Damage;
        }
        else
        {
            ItemIcon.enabled = false;
            ItemName.text = "Insert item";
            DamageSlider.gameObject.SetActive(false);
        }
     
    }
    public void DisplayNeedGold(int money) {
        GoldNeedText.text = money.ToString();
    }

    public void OpenRepair(Inventory inven)
    {
        RepairPanel.SetActive(true);
        inven.DownPanel.SetActive(false);
        inven.Point.SetActive(false);
        inven.Player.enabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Inventory.AnotherPanelOpen = true;
    }

    public void CloseRepair(Inventory inven)
    {
        RepairPanel.SetActive(false);
        inven.DownPanel.SetActive(true);
        inven.Point.SetActive(true);
        inven.Player.enabled = true;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Inventory.AnotherPanelOpen = false;
    }

    public void PlaySound() {
        AU.PlayOneShot(RepairClip);
    }
}
