/*
 * Serializable snapshot of the food component: health, food level and the current buffs, each buff
 * kept as a BuffData copy. LoadFood writes them back, then reruns the component's checks and
 * refreshes the attack, defence and HP texts.
 */
using System.Collections.Generic;

[System.Serializable]
public class FoodData
{
    public float Health;
    public float food;
    public List<BuffData> Buffs;
    public FoodData(food Food)
    {
        Health = Food.Health;
        food = Food.Food1;
        Buffs = new List<BuffData>();
        for(int i = 0; i < Food.CurrBuffs.Count; i++)
        {
            Buffs.Add(new BuffData(Food.CurrBuffs[i]));
        }
    }
    public food LoadFood(food CurrFood)
    {
        CurrFood.Food1 = food;
        CurrFood.Health = Health;
        for (int i = 0; i < Buffs.Count; i++)
        {
            // Saved buffs are appended to CurrBuffs rather than replacing it, so any buffs already
            // present stay.
            CurrFood.CurrBuffs.Add(Buffs[i].LoadBuff());
        }
        CurrFood.FoodSlCheck();
        CurrFood.HealthCheck();
        CurrFood.BuffChange();
        CurrFood.FUI.DisplayAttackText(CurrFood.AttackBuff);
        CurrFood.FUI.DisplayDefenceText((int)CurrFood.Defence);
        // The shown HP is buff plus health cut to an int: 20 and 79.6 display as 99.
        CurrFood.FUI.DisplayHpText((int)(CurrFood.HpBuff + CurrFood.Health));
        return CurrFood;
    }

}
[System.Serializable]
public class BuffData
{
    public FoodBuffs BuffType;
    public int BuffLvl;
    public int Value;
    public int useTime;
    public int NowTime;
    public BuffData(buffs buff)
    {
        BuffType = buff.buffType;
        BuffLvl = buff.BuffLvl;
        Value = buff.Value;
        useTime = buff.useTime;
        NowTime = buff.NowTime;
    }
    public buffs LoadBuff()
    {
        return new buffs { buffType = BuffType, BuffLvl = BuffLvl, Value = Value, useTime = useTime, NowTime = NowTime };
    }
}
