/*
 * Drop target for the enchant slot. When the slot is empty, it takes an inventory item whose id
 * the open station accepts and whose rarity and level still have a cost entry. It moves a copy
 * into SpellingItem, clears the inventory slot and shows the next cost. A filled slot ignores
 * drops.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class SpellCell : MonoBehaviour, IDropHandler
{
    public Item SpellingItem;
    public MainSpell spell;
    public bool InsertedItem;

    public void OnDrop(PointerEventData eventData)
    {

        Inventory thisinven = FindObjectOfType<Inventory>();
        GameObject obj = drag.draggedObject;
        if (obj == null)
            return;

        currentItem OtherCell = obj.GetComponent<currentItem>();
        if (OtherCell && !InsertedItem)
        {
            for (int i = 0; i < spell.SpellStaiton.AcceptedId.Length; i++)
            {
                // Both bounds are checked before costSpells is indexed, so the DisplaySpellCell
                // call below stays inside the table and a fully enchanted item is refused.
                if (thisinven.item[OtherCell.index].id == spell.SpellStaiton.AcceptedId[i]&& thisinven.item[OtherCell.index].spells.SpellRarity<spell.SpellStaiton.costSpells.Length && thisinven.item[OtherCell.index].spells.SpellLevel<spell.SpellStaiton.costSpells[thisinven.item[OtherCell.index].spells.SpellRarity].spellItems.Length)
                {

                    Item item = thisinven.item[OtherCell.index];
                    Item newitem = new Item();
                    newitem.itemDmg = new ItemDamages();
                    // Fresh itemDmg and spells objects are given to the copy before SetPropertis
                    // runs.
                    newitem.spells = new Spell();
                    newitem.SetPropertis(item);
                    // A fresh Item replaces the inventory slot, so the item lives only in the
                    // enchant slot.
                    thisinven.item[OtherCell.index] = new Item();
                    SpellingItem = newitem;
                    spell.SpellUI.DisplaySpellCell(SpellingItem.Icon,
                  SpellingItem.nameItem,
                 SpellingItem.spells.SpellLevel,spell.SpellStaiton.costSpells[SpellingItem.spells.SpellRarity].spellItems[SpellingItem.spells.SpellLevel]);
                    thisinven.DisplayItems();
                    InsertedItem = true;
                    spell.InsertItem();
                }
            }

        }
    }
}
