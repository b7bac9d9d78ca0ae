/*
 * Copies enchantment bonuses from the equipped inventory entry whose id matches IDInven into
 * AttackBuff and SpeedBuff. The axe reads AttackBuff when it strikes.
 */
using UnityEngine;

public class EnchantBuffs : MonoBehaviour
{
    public int IDInven;
    public float AttackBuff;
    public float SpeedBuff;

    public void SetBuffs()
    {
        Inventory inventory = FindObjectOfType<Inventory>();
        for(int i = 0; i < inventory.item.Count;i++)
        {
            if(inventory.item[i].id == IDInven&& inventory.item[i].Equiped)
            {
                // Only the first SpellLevel spells count. When one type appears more than once,
                // the later value overwrites the earlier one, and each buff keeps its old value if
                // no spell of its type is found.
                for (int j = 0;j<inventory.item[i].spells.SpellLevel;j++){
                    if(inventory.item[i].spells.spells[j].spelltype == SpellType.attack)
                    {
                        AttackBuff = inventory.item[i].spells.spells[j].AttackBuff;
                    }
                    if(inventory.item[i].spells.spells[j].spelltype==SpellType.speed)
                    {
                        SpeedBuff = inventory.item[i].spells.spells[j].SpeedBuff;
                    }
                }
            }
        }
    }
}
