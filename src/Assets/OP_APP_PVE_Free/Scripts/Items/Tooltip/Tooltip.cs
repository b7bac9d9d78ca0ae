/*
 * Fills the shared tooltip for the inventory cell it sits on when the pointer enters, and hides it
 * when the pointer leaves. Start finds the inventory and the ToolTipManager by tag, and the cell's
 * currentItem index picks the entry in inventory.item. Update moves the tooltip to the cursor plus
 * the manager's offsets on every frame. An empty slot (id 0) leaves the tooltip untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Inventory inventory;
    ToolTipManager TooltipM;
    public void OnPointerEnter(PointerEventData eventData)
    {
        currentItem curru = gameObject.GetComponent<currentItem>();
        Item item = inventory.item[curru.index];
        if (item.id != 0)
        {
            TooltipM.tooltipobj.SetActive(true);
            TooltipM.icon.sprite = item.Icon;
            TooltipM.itemName.text = "Name:" + item.nameItem;
            TooltipM.description.text = "Description:" + item.descItem;
            // An item with a Damage of 40 and a MaxDamage of 100 shows "Durability:40/100". Items
            // with a MaxDamage of 0 have the durability line hidden.
            if (item.itemDmg.MaxDamage != 0)
            {
                TooltipM.durability.text = "Durability:" + item.itemDmg.Damage.ToString() + "/" + item.itemDmg.MaxDamage.ToString();
                TooltipM.durability.gameObject.SetActive(true);
            }
            else
            {
                TooltipM.durability.gameObject.SetActive(false);
            }
            // Enchant rows appear only when the spell container and its list exist and the list is
            // not empty. Otherwise the level line and all three rows are hidden.
            if (item.spells != null && item.spells.spells != null)
            {
                if (item.spells.spells.Count != 0)
                    {                       
                        TooltipM.EnchantLevel.text = "Enchant level:" + item.spells.SpellLevel.ToString();
                        TooltipM.EnchantLevel.gameObject.SetActive(true);
                        // The three rows show the first three spells. Rows with an index below
                        // SpellLevel are green and the rest are red: with a SpellLevel of 2, rows
                        // 0 and 1 are green and row 2 is red.
                        for (int i = 0; i < 3; i++)
                        {                                                                                          
                            if (i < item.spells.SpellLevel)
                            {
                                TooltipM.EnchantLevelsText[i].color = Color.green;
                            }
                            else
                            {
                                TooltipM.EnchantLevelsText[i].color = Color.red;
                            }
                            // The text shows only the buff that matches the spell's type. A type
                            // other than these three leaves the row's previous text in place.
                            if (item.spells.spells[i].spelltype == SpellType.attack)
                            {
                                TooltipM.EnchantLevelsText[i].text = "ATK:+" + item.spells.spells[i].AttackBuff.ToString();
                            }
                            else if (item.spells.spells[i].spelltype == SpellType.durability)
                            {
                                TooltipM.EnchantLevelsText[i].text = "DUR:+" + item.spells.spells[i].DurabilityBuff.ToString();
                            }
                            else if (item.spells.spells[i].spelltype == SpellType.speed)
                            {
                                TooltipM.EnchantLevelsText[i].text = "SPD:+" + item.spells.spells[i].SpeedBuff.ToString();
                            }
                            TooltipM.EnchantLevelsText[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        TooltipM.EnchantLevel.gameObject.SetActive(false);
                        TooltipM.EnchantLevelsText[0].gameObject.SetActive(false);
                        TooltipM.EnchantLevelsText[1].gameObject.SetActive(false);
                        TooltipM.EnchantLevelsText[2].gameObject.SetActive(false);
                    }
            }
            else
            {
                TooltipM.EnchantLevel.gameObject.SetActive(false);
                TooltipM.EnchantLevelsText[0].gameObject.SetActive(false);
                TooltipM.EnchantLevelsText[1].gameObject.SetActive(false);
                TooltipM.EnchantLevelsText[2].gameObject.SetActive(false);
            }
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipM.tooltipobj.SetActive(false);
    }
    private void Start()
    {
        // The tag lookups run once, so both tagged objects have to exist when this cell starts.
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
        TooltipM = GameObject.FindGameObjectWithTag("ToolTipManager").GetComponent<ToolTipManager>();
    }
    private void Update()
    {
        // The position is the mouse's pixel position shifted by the manager's current offsets,
        // which are refreshed only every 2 seconds.
        TooltipM.tooltipobj.GetComponent<Transform>().position = new Vector2(Input.mousePosition.x + TooltipM.offsetX, Input.mousePosition.y + TooltipM.offsetY);
    }
}
