/*
 * Holds the perk table and turns active perks into summed stat bonuses, which other scripts read
 * through the getters. Activating a perk needs enough unspent points from LevelSystem. When
 * NeedPerk is not -1, the perk at that index must also be active. Resetting refunds the cost of
 * every active perk. After either change, CheckPerks rebuilds every bonus from scratch and the UI
 * redraws.
 */
using UnityEngine;

/// <summary>
/// Serializable so the perk array can be edited in the inspector. NeedPerk is an index into Perks,
/// or -1 for no prerequisite, and cost defaults to one point.
/// </summary>
[System.Serializable]
public class Perk
{
    public string PerkName, PerkDescription;
    public PerkClass Class;
    public float ValueBoost;
    public int id, NeedPerk, cost = 1;

    public bool Active;
}
public class Statistic : MonoBehaviour
{

    [SerializeField] LevelSystem levelsystem;
    [SerializeField] StatisticUI statisticUI;
    [SerializeField] AudioSource Sounds;
    [SerializeField] AudioClip PerkActiveSound;
    public Perk[] Perks;


    /// <summary>
    /// Speed starts at 1 because it is used as a multiplier; the rest start at 0 because they are
    /// added. CheckPerks restores these bases.
    /// </summary>
    private float speedBuff = 1, attackBuff = 0, axeAttackBuff = 0, defenceBuff = 0,energyRecoveryBuff = 0
        ,energyspendingBuff = 0, hpBuff = 0;
    public float EnergyRecoveryBuff
    {
        get { return energyRecoveryBuff; }
    }
    public float EnergyspendingBuff
    {
        get { return energyspendingBuff; }
    }
    public float SpeedBuff
    {
        get { return speedBuff; }
    }
    public float DefenceBuff
    {
        get { return defenceBuff; }
    }

    public float AttackBuff
    {
        get { return attackBuff; }
    }
    public float AxeAttackBuff
    {
        get { return axeAttackBuff; }
    }
    public float HpBuff
    {
        get { return hpBuff; }
    }


    /// <summary>
    /// Defaults to 0, so the panel shows the first perk until one is picked.
    /// </summary>
    private int  selectedId;
    public int SelectedId
    {
        get { return selectedId; }
    }
    public void SelectPerk(int id)
    {
        selectedId = id;
        // id must be a valid index into Perks.
        statisticUI.DisplayPerk(Perks[id]);
    }
    public void ActivePerk()
    {
        // Both branches apply the perk the same way; the second also requires the prerequisite
        // perk to be active.
        if (Perks[SelectedId].NeedPerk == -1)
        {
            if (levelsystem.NonActivePoints >= Perks[SelectedId].cost && !Perks[SelectedId].Active)
            {
                Perks[SelectedId].Active = true;
                levelsystem.NonActivePoints -= Perks[SelectedId].cost;
                CheckPerks();
                statisticUI.DisplayPerks();
                Sounds.PlayOneShot(PerkActiveSound);
            }
        }
        else if (levelsystem.NonActivePoints >= Perks[SelectedId].cost && !Perks[SelectedId].Active &&
            Perks[Perks[SelectedId].NeedPerk].Active)
        {
            Perks[SelectedId].Active = true;
            levelsystem.NonActivePoints -= Perks[SelectedId].cost;
            CheckPerks();
            statisticUI.DisplayPerks();
            Sounds.PlayOneShot(PerkActiveSound);
        }
    }
    /// <summary>
    /// Refunds the current costs. For example, two active perks costing 1 and 2 give back 3 points.
    /// </summary>
    public void ResetPerks()
    {
        for (int i = 0; i < Perks.Length; i++)
        {
            if (Perks[i].Active)
            {
                Perks[i].Active = false;
                levelsystem.NonActivePoints += Perks[i].cost;
            }
        }
        CheckPerks();
        statisticUI.DisplayPerks();
    }

    public void CheckPerks()
    {
         // Starting from the bases keeps repeated calls from counting a perk twice. For example,
         // two active Speed perks of 0.25 each give SpeedBuff 1.5.
         speedBuff = 1;  attackBuff = 0;  axeAttackBuff = 0;  energyspendingBuff = 0;  energyRecoveryBuff = 0;  hpBuff = 0; defenceBuff = 0;
        for (int i = 0; i < Perks.Length; i++)
        {
            if (Perks[i].Active)
            {
                switch (Perks[i].Class)
                {
                    case PerkClass.Attack:
                        attackBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.AxeAttack:
                        axeAttackBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.Defence:
                        defenceBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.Speed:
                        speedBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.EnergyRecovery:
                        energyRecoveryBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.Energyspending:
                        energyspendingBuff += Perks[i].ValueBoost;
                        break;
                    case PerkClass.Health:
                        hpBuff += Perks[i].ValueBoost;
                        break;
                    default:
                        break;
                }
            }
        }
        // A food component must exist in the scene so its buff display can be refreshed.
        FindObjectOfType<food>().DisplayBuffsInven();
    }
}
