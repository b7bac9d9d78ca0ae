/*
 * Describes an enchanting bench. It holds accepted ids plus a cost table in which
 * costSpells[rarity].spellItems[level] lists the material items, matching counts and gold for the
 * next level. OpenSpell passes this station to MainSpell.
 */
using UnityEngine;

[System.Serializable]
public class CostSpellItem
{
    public Item[] NeedItems;
    /// <summary>
    /// Paired with NeedItems by index.
    /// </summary>
    public int[] NeedCountItems;
    public int NeedGold;
}

[System.Serializable]
public class CostSpells
{
    public CostSpellItem[] spellItems;
}
public class SpellStation : MonoBehaviour
{
    public int[] AcceptedId;
    public CostSpells[] costSpells;

    public void OpenSpell() {
        FindObjectOfType<MainSpell>().OpenSpell(GetComponent<SpellStation>());
    }
}
