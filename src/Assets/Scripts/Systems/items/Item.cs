/*
 * Describes one inventory entry or world pickup: identity, count, price, icon, durability, spell
 * data and the events run when it is used or discarded. SetPropertis copies another item into this
 * one, and Enchanting applies the spell at the current level to durability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class Item : MonoBehaviour
{

    public int id;
    public string nameItem;
    [Multiline(5)]
    public string descItem;
    public int countItem;
    public int CostMoney;
    public Sprite Icon;
    public ItemDamages itemDmg;
    public Spell spells;
    public bool IsStackable;
    public UnityEvent LeftEvent;
    public UnityEvent RightEvent;
    public bool OnlyEquip;
    [HideInInspector]public bool Equiped;
    public bool AlwaysEquip;


    /// <summary>
    /// Durability and spell list are rebuilt as new objects so edits to the copy stay off the
    /// source, but LeftEvent and RightEvent are shared references and Equiped is not copied.
    /// </summary>
    public void SetPropertis(Item settItem)
    {
       
        itemDmg = new ItemDamages();
        spells = new Spell();
        id = settItem.id;
        CostMoney = settItem.CostMoney;
        nameItem = settItem.nameItem;
        countItem = settItem.countItem;
        Icon = settItem.Icon;
        itemDmg.Damage = settItem.itemDmg.Damage;
        itemDmg.MaxDamage = settItem.itemDmg.MaxDamage;
        LeftEvent = settItem.LeftEvent;
        RightEvent = settItem.RightEvent;
        descItem = settItem.descItem;
        IsStackable = settItem.IsStackable;
        OnlyEquip = settItem.OnlyEquip;
        AlwaysEquip = settItem.AlwaysEquip;
       // With no source spells the copy keeps the new Spell made above, with nothing copied into
       // it.
       if (settItem.spells == null) return;
        spells.SpellRarity = settItem.spells.SpellRarity;
        spells.SpellLevel = settItem.spells.SpellLevel;
        spells.spells = new List<SpellItem>();
        if(settItem.spells != null)
        for (int i = 0; i < settItem.spells.spells.Count; i++)
        {
            spells.spells.Add(new SpellItem());
            spells.spells[i].spelltype = settItem.spells.spells[i].spelltype;
            spells.spells[i].AttackBuff = settItem.spells.spells[i].AttackBuff;
            spells.spells[i].DurabilityBuff = settItem.spells.spells[i].DurabilityBuff;
            spells.spells[i].SpeedBuff = settItem.spells.spells[i].SpeedBuff;

        }
    }
   
    /// <summary>
    /// Reads the entry at SpellLevel - 1, so SpellLevel must be at least 1 and within the list; a
    /// durability buff is truncated to int and added to both values, e.g. level 2 with buff 4.7
    /// adds 4 to MaxDamage and Damage.
    /// </summary>
    public void Enchanting()
    {
        if(spells.spells[spells.SpellLevel-1].spelltype == SpellType.durability)
        {
            itemDmg.MaxDamage += (int)spells.spells[spells.SpellLevel - 1].DurabilityBuff;
            itemDmg.Damage += (int)spells.spells[spells.SpellLevel - 1].DurabilityBuff;
        }
        
    }
}

[System.Serializable]
public class ItemDamages
{
    public bool Isdamage;
    public int MaxDamage;
    public int Damage;
}
