/*
 * Serializable data for an item's enchantment: rarity and level, which index a station's cost
 * table, plus a list of typed buff entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpellItem
{
    public SpellType spelltype;
    public float AttackBuff;
    public float DurabilityBuff;
    public float SpeedBuff;
}

[System.Serializable]
public class Spell
{
    public int SpellRarity;
    public int SpellLevel;

    public List<SpellItem> spells;
}
