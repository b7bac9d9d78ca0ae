/// <summary>
/// None, plus four stat buffs and the same four stats as debuffs.
/// </summary>
public enum FoodBuffs
{
    None,
    AttackBuff,
    DefenceBuff,
    MaxEnergyBuff,
    MaxHpBuff,
    AttackDeBuff,
    DefenceDeBuff,
    MaxEnergyDeBuff,
    MaxHpDeBuff
}
