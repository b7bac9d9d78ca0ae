/*
 * Runs the enchanting panel. SpellStation supplies accepted ids and a cost table indexed by the
 * item's SpellRarity, then its SpellLevel; SpellCell holds the inserted item, and SpellUI draws
 * everything. Spelling checks that the next level has a table entry, that the inventory holds
 * every required material count and enough gold, then consumes both, raises SpellLevel by one and
 * redraws either the next cost or the final level icon. OpenSpell must run before the cell or
 * Spelling touch SpellStaiton. Escape or ClosePanel hides the panel and resets Time.timeScale to
 * 1.
 */
using UnityEngine;

public class MainSpell : MonoBehaviour
{
    public SpellStation SpellStaiton;
    public SpellCell SpellCell;
    public SpellUI SpellUI;
    public Inventory inven;
    public bool Open;

    private void Update()
    {
        if (Open && Input.GetKeyDown(KeyCode.Escape))
        {
            Open = false;
            ClosePanel();
        }
    }
    public void OpenSpell(SpellStation station)
    {

        Open = true;
        SpellUI.DisplayItems(inven);
        SpellUI.OpenSpell(inven);
        SpellStaiton = station;
    }


    public void InsertItem()
    {

        if (SpellCell.InsertedItem)
        {
            for (int i = 0; i < SpellStaiton.AcceptedId.Length; i++)
            {
                int id = SpellStaiton.AcceptedId[i];
                int Itemid = SpellCell.SpellingItem.id;
            }
        }
    }
    public void Spelling()
    {
        if (SpellCell.InsertedItem)
        {
            for (int i = 0; i < SpellStaiton.AcceptedId.Length; i++)
            {
                // SpellLevel is used as an index into the rarity's spellItems, so a level equal to
                // that array's length means the item is fully enchanted and is skipped.
                if (SpellStaiton.AcceptedId[i]== SpellCell.SpellingItem.id&& SpellCell.SpellingItem.spells.SpellLevel<SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems.Length) {


                    bool hasEnoughCost = true;
                    CostSpellItem cost= SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems[SpellCell.SpellingItem.spells.SpellLevel];
                    // This first pass only counts. It sums the quantities of every inventory stack
                    // with the required id, so materials split across stacks still count. Any
                    // shortfall clears hasEnoughCost without touching the inventory.
                    for (int c = 0; c < cost.NeedItems.Length; c++)
                    {
                      
                        int countInven = 0;
                        for (int l = 0; l < inven.item.Count; l++)
                        {
                            if (inven.item[l].id == cost.NeedItems[c].id)
                            { 
                                countInven+= inven.item[l].countItem;
                            }

                        }
                        if (countInven < cost.NeedCountItems[c])
                            hasEnoughCost = false;
                    }
                    // Nothing is removed unless every material and the gold are all available.
                    if (hasEnoughCost && inven.money>=SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems[SpellCell.SpellingItem.spells.SpellLevel].NeedGold)
                    {
                        for (int j = 0; j < cost.NeedItems.Length; j++)
                        {
                            // Materials are taken from stacks in inventory order until the
                            // required count is met. For example, needing 5 with stacks of 3 and 4
                            // takes 3, then 2, leaving 2 in the second stack. An emptied stack is
                            // replaced by a fresh Item, which the panels draw as an empty slot.
                            int remaining = cost.NeedCountItems[j];
                            for (int c = 0; c < inven.item.Count && remaining > 0; c++)
                            {
                                if (inven.item[c].id == cost.NeedItems[j].id)
                                {
                                    int taken = Mathf.Min(remaining, inven.item[c].countItem);
                                    inven.item[c].countItem -= taken;
                                    remaining -= taken;
                                    if (inven.item[c].countItem <=0) {
                                        inven.item[c] = new Item();
                                    }
                                }

                            }
                        }
                        // Gold is deducted by passing the negative cost to CheckGold.
                        inven.CheckGold(-SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems[SpellCell.SpellingItem.spells.SpellLevel].NeedGold, false);
                        SpellCell.SpellingItem.spells.SpellLevel += 1;
                        SpellUI.ClearItem();
                        // After the level rises, a level still inside the table shows the next
                        // level's cost; otherwise only the enchant level icon is updated.
                        if (SpellCell.SpellingItem.spells.SpellLevel<SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems.Length) {
                            SpellUI.DisplaySpellCell(SpellCell.SpellingItem.Icon,
                            SpellCell.SpellingItem.nameItem,
                            SpellCell.SpellingItem.spells.SpellLevel, 
                            SpellStaiton.costSpells[SpellCell.SpellingItem.spells.SpellRarity].spellItems[SpellCell.SpellingItem.spells.SpellLevel]);
                        }
                        else
                        {
                            SpellUI.DisplayEnchantLevel(SpellCell.SpellingItem.spells.SpellLevel);
                        }
                        // Enchanting runs after the level change, so it sees the new SpellLevel.
                        SpellCell.SpellingItem.Enchanting();
                        inven.hands.DeleteAllinHands();
                        inven.DisplayItems();
                    }
                    else
                    {
                        Debug.Log("Error");
                    }
                }
            }


 
        }
    }

    public void ClosePanel()
    {
        Open = false;
        Time.timeScale = 1;
        SpellUI.CloseSpell(inven);
    }
}
