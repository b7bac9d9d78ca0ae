/*
 * Shows the shared tooltip for the container slot under the pointer, reading the item at this
 * cell's index from MainCreate.SelectedCreate. It fills in the name, the description and the
 * durability when MaxDamage is not zero. It also fills three enchant rows when the item carries
 * spells. Update moves the tooltip to the mouse plus the manager's offsets each frame, and pointer
 * exit hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreateToolTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    MainCreate create;

    ToolTipManager TooltipM;

    public void OnPointerEnter(PointerEventData eventData)
    {
        var currentCell = GetComponent<CreateCell>();
        Item currentItem = create.SelectedCreate.items[currentCell.index];
        // An empty slot leaves the tooltip untouched, and the earlier pointer exit hid it.
        if (currentItem.id != 0)
        {
            TooltipM.tooltipobj.SetActive(true);
            TooltipM.icon.sprite = currentItem.Icon;
            TooltipM.itemName.text = "Name:" + currentItem.nameItem;
            TooltipM.description.text = "Description:" + currentItem.descItem;

            // Example text: Damage 40 and MaxDamage 100 give "Durability:40/100".
            if (currentItem.itemDmg.MaxDamage != 0)
            {
                TooltipM.durability.text = "Durability:" + currentItem.itemDmg.Damage.ToString() + "/" + currentItem.itemDmg.MaxDamage.ToString();
                TooltipM.durability.gameObject.SetActive(true);
            }
            else
                TooltipM.durability.gameObject.SetActive(false);

            // A null spell holder or list is treated like an empty list, and every enchant row is
            // hidden.
            if(currentItem.spells != null && currentItem.spells.spells != null)
            {
                if (currentItem.spells.spells.Count != 0)
                {
                    TooltipM.EnchantLevel.text = "Enchant level:" + currentItem.spells.SpellLevel;
                    TooltipM.EnchantLevel.gameObject.SetActive(true);
                    // There are exactly three rows, and indexing spells[0..2] needs a non-empty
                    // list to hold at least three entries, or the List indexer throws.
                    for (int i = 0; i < 3; i++)
                    {
                        // Rows below SpellLevel are green: level 2 colours rows 0 and 1 green and
                        // row 2 red, and all three stay visible.
                        if (i < currentItem.spells.SpellLevel)
                            TooltipM.EnchantLevelsText[i].color = Color.green;
                        else
                            TooltipM.EnchantLevelsText[i].color = Color.red;
                        // A spell type other than these three leaves the row's previous text.
                        if (currentItem.spells.spells[i].spelltype == SpellType.attack)
                            TooltipM.EnchantLevelsText[i].text = "ATK:+" + currentItem.spells.spells[i].AttackBuff;
                        else if (currentItem.spells.spells[i].spelltype == SpellType.durability)
                            TooltipM.EnchantLevelsText[i].text = "DUR:+" + currentItem.spells.spells[i].DurabilityBuff;
                        else if (currentItem.spells.spells[i].spelltype == SpellType.speed)
                            TooltipM.EnchantLevelsText[i].text = "SPD:+" + currentItem.spells.spells[i].SpeedBuff;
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
    void Start()
    {
        create = FindObjectOfType<MainCreate>();
        TooltipM = GameObject.FindGameObjectWithTag("ToolTipManager").GetComponent<ToolTipManager>();
    }
    void Update()
    {

        // Each instance of this component sets the same position every frame.
        TooltipM.tooltipobj.GetComponent<Transform>().position = new Vector2(Input.mousePosition.x + TooltipM.offsetX, Input.mousePosition.y + TooltipM.offsetY);
    }
}
