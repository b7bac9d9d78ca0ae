/// <summary>
/// Seven perk categories spanning attack, defence, speed, energy and health.
/// </summary>
public enum PerkClass
{
    Attack,
    AxeAttack,
    Defence,
    Speed,
    EnergyRecovery,
    Energyspending,
    Health
}
