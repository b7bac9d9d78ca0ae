/*
 * Tracks the player's vitals: health, a hunger value that drops by 0.3 every 5 seconds, and a list
 * of timed food buffs. CheckFood consumes the selected food, restores health and hunger, and adds
 * or refreshes a buff; BuffChange then recomputes the buff totals and MaxHealth. A coroutine
 * running once a second ages the buffs and removes expired ones. When health reaches zero the game
 * pauses behind the death panel, and Alive restores the player and drops every inventory item as a
 * world object above them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class food : MonoBehaviour
{
	private
	Inventory inventory;
	[SerializeField] private
	Hands hands;
    [SerializeField] private 
	BuffsUI BUI;
    public
    foodUI FUI;

	/// <summary>
	/// Starts at 100 and is reset by BuffChange to 100 plus hpBuff.
	/// </summary>
	private float MaxHealth=100;
	public
	float Health;
	[SerializeField] private
	float Food;
	public float Defence;
    /// <summary>
    /// False while the temperature drain coroutine runs. Other code must set it back to true to
    /// stop the drain.
    /// </summary>
    public bool NormTemperature = true;
    [Header("Buffs")]
    public List<buffs> CurrBuffs;
    private int attackBuff;
    private int defenceBuff;
    private int hpBuff;
    private int energyBuff;

    public int HpBuff
    {
        get
        {
            return hpBuff;
        }
    }

    public int DefenceBuff
    {
        get
        {
            return defenceBuff;
        }
    }

    public int AttackBuff
    {
        get
        {
            return attackBuff;
        }
    }
    public int EnergyBuff
    {
        get
        {
            return energyBuff;
        }
    }

    [SerializeField] private
	Slider FoodSlider;
    [SerializeField]
	private Slider HealthSlider;
    [SerializeField]
	private GameObject DeadPanel;

	[SerializeField]
	private AudioSource soundSource;
	[SerializeField]
	private AudioClip DeadClip;
	[SerializeField]
	private AudioClip hitClip;

	private float FoodTimer;
	public float Food1
    {
        get
        {
            return Food;
        }
        set
        {
            Food = value;
        }
    }

    private void Awake()
    {

        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<Inventory>();
        StartCoroutine(BuffsCheck());
    }

    /// <summary>
    /// Acts only when the selected slot holds an item with this id, so the call does nothing if
    /// another item is selected.
    /// </summary>
    public void CheckFood(int id,int hp,int food,buffs foodbuff)
    {
		if (inventory.item[inventory.SelectedIndex].id == id)
		{
            currentItem slot = inventory.inventory.transform.GetChild(0).transform.GetChild(inventory.SelectedIndex).GetComponent<currentItem>();
            slot.Remove(1);
            // Id 0 marks an empty slot, so eating the last item of a stack also clears the hands.
            if (inventory.item[slot.index].id == 0)
            {
                hands.DeleteAllinHands();
            }
            Health = Health + hp;
			Food = Food + food;
			HealthCheck();
            FoodSlCheck();
            bool HaveBuff = false;
            for (int i = 0; i < CurrBuffs.Count; i++)
            {
                // A buff of the same type has its timer restarted and is replaced only by a higher
                // BuffLvl. For example, eating level 2 over an active level 1 replaces it, while
                // eating level 1 over level 2 only refreshes the timer.
                if (CurrBuffs[i].buffType == foodbuff.buffType)
                {
                    HaveBuff = true;
                    CurrBuffs[i].NowTime = 0;
                    if(foodbuff.BuffLvl>CurrBuffs[i].BuffLvl)
                    {
                       
                        CurrBuffs[i] = foodbuff;
                        BuffChange();
                    }
                   
                }

            }
            // Buffs of type None are never stored.
            if(HaveBuff == false&&foodbuff.buffType != FoodBuffs.None)
            {
                CurrBuffs.Add(foodbuff);
                BuffChange();
            }
            FUI.DisplayAttackText(attackBuff);
            FUI.DisplayDefenceText((int)Defence);
        }
	}
    
	void Update()
    {

		FoodTimer += 1 * Time.deltaTime;
		if (FoodTimer > 5)
        {
			FoodTimer = 0;
			Food -= 0.3f;
			// Once hunger hits zero, each 5-second tick also costs 0.3 health.
			if(Food <= 0)
            {
				Health -= 0.3f;
				HealthCheck();
			}
			FoodSlCheck();
		}
	}

    public void FoodSlCheck()
    {
        if(Food > 100)
        {
            Food = 100;
        }
        else if(Food < 0)
        {
            Food = 0;
        }
        FoodSlider.value = Food;
    }
	public void HealthCheck()
	{
		// Health above MaxHealth plus both HP buffs is set back to MaxHealth; zero or below
		// triggers death.
		if(Health>MaxHealth+HpBuff+FindObjectOfType<Statistic>().HpBuff)
        {
            Health = MaxHealth;

			}
        else if (Health <= 0)
        {
            Dead();

        }
		HealthSlider.maxValue = MaxHealth;
		HealthSlider.value = Health;
        FUI.DisplayHpText((int)Health);
	}

    private void Dead()
    {
        Health = 0;
        // A timeScale of 0 stalls the hunger timer and the scaled WaitForSeconds coroutines,
        // including buff aging and temperature damage, until Alive sets it back to 1.
        Time.timeScale = 0;
        DeadPanel.SetActive(true);
        Inventory.AnotherPanelOpen = true;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

		soundSource.PlayOneShot(DeadClip);
    }
    public void Alive()
    {
        Health = 100;
        Food = 100;
        HealthCheck();
        Time.timeScale = 1;
        DeadPanel.SetActive(false);
        Inventory.AnotherPanelOpen = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

		Transform PlayerPos = GameObject.FindGameObjectWithTag("Player").transform;
		for(int i = 0; i < inventory.item.Count; i++)
        {
            
            if(inventory.item[i].id != 0)
            {
				// The prefab for item id n is child n-1 of PrefabsParent, so ids start at 1 and
				// must follow the order of those children.
				GameObject item =Instantiate(inventory.PrefabsParent.transform.GetChild(inventory.item[i].id - 1).GetComponent<Item>().gameObject, 
					new Vector3(PlayerPos.position.x,PlayerPos.position.y+3,PlayerPos.position.z), Quaternion.identity);
				Item items = item.GetComponent<Item>();
                items.itemDmg = new ItemDamages();
                items.SetPropertis(inventory.item[i]);
                items.countItem = inventory.item[i].countItem;
                items.itemDmg.Damage = inventory.item[i].itemDmg.Damage;
                items.itemDmg.MaxDamage = inventory.item[i].itemDmg.MaxDamage;
				items.spells.SpellLevel = inventory.item[i].spells.SpellLevel;
				// The slot is emptied only after its contents have been copied onto the spawned
				// world item.
				inventory.item[i] = new Item();
				item.AddComponent<ItemPos>();
            }
            

		}
		inventory.DisplayItems();
	}
	
	public void TakeDamage(int damage)
	{
        // Total defence is the food buff plus base Defence plus Statistic's buff. For example,
        // damage 10 against defence 4 costs 6, while damage that does not exceed defence always
        // costs 1.
        if(defenceBuff + Defence + FindObjectOfType<Statistic>().DefenceBuff < damage)
        {
            Health -= (damage - (defenceBuff + Defence + FindObjectOfType<Statistic>().DefenceBuff));
        }
        else
        {
            Health = Health - 1;
        }
        HealthCheck();
        soundSource.PlayOneShot(hitClip);

    }

    IEnumerator BuffsCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < CurrBuffs.Count; i++)
            {
                CurrBuffs[i].NowTime++;
                if (CurrBuffs[i].NowTime >= CurrBuffs[i].useTime)
                {
                    CurrBuffs[i].NowTime = 0;
                    CurrBuffs.RemoveAt(i);
                    // Stepping back after RemoveAt keeps the loop from skipping the buff that
                    // moved into index i.
                    i--;
                    BuffChange();
                    DisplayBuffsInven();
                    BUI.ShowBuffs(CurrBuffs);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds all four totals from scratch, adding each buff's Value and subtracting each
    /// debuff's Value.
    /// </summary>
    public void BuffChange()
    {

        attackBuff = 0;
        defenceBuff = 0;
        hpBuff = 0;
        energyBuff = 0;
        for (int i = 0; i < CurrBuffs.Count; i++)
        {
            switch (CurrBuffs[i].buffType)
            {
                case FoodBuffs.AttackBuff:
                    attackBuff = attackBuff + CurrBuffs[i].Value;
                    break;
                case FoodBuffs.DefenceBuff:
                    defenceBuff = defenceBuff + CurrBuffs[i].Value;
                    break;
                case FoodBuffs.MaxEnergyBuff:
                    energyBuff = energyBuff + CurrBuffs[i].Value;
                    break;
                case FoodBuffs.MaxHpBuff:
                    hpBuff = hpBuff + CurrBuffs[i].Value;
                    break;
                //Debuffs
                case FoodBuffs.AttackDeBuff:
                    attackBuff = attackBuff - CurrBuffs[i].Value;
                    break;
                case FoodBuffs.DefenceDeBuff:
                    defenceBuff = defenceBuff - CurrBuffs[i].Value;
                    break;
                case FoodBuffs.MaxEnergyDeBuff:
                    energyBuff = energyBuff - CurrBuffs[i].Value;
                    break;
                case FoodBuffs.MaxHpDeBuff:
                    hpBuff = hpBuff - CurrBuffs[i].Value;
                    break;

            }
            BUI.ShowBuffs(CurrBuffs);
        }
        // For example, a single MaxHpBuff with Value 20 makes MaxHealth 120.
        MaxHealth = 100 + hpBuff;
    }

    /// <summary>
    /// Starts the drain only once; further calls while NormTemperature is false do nothing.
    /// </summary>
    public void DeleteHealthTemperaruteStart()
    {
        if(NormTemperature == true)
        {
            StartCoroutine(DeleteHealthTemperature());
        }
    }

  
    IEnumerator DeleteHealthTemperature()
    {
        NormTemperature = false;
        // Costs 0.25 health per second until NormTemperature becomes true.
        while (NormTemperature == false)
        {
            yield return new WaitForSeconds(1);
            Health -= 0.25f;
            HealthCheck();
        }
    }

    public void DisplayBuffsInven()
    {
        FUI.DisplayAttackText(attackBuff);
        FUI.DisplayDefenceText((int)Defence);
        FUI.DisplayHpText((int)Health);
    }
}
