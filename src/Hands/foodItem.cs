/*
 * Held food. A left click with no panel open passes this item's id, health gain, hunger gain and
 * buff to food.CheckFood and plays the eat sound. buffs describes one timed effect; useTime and
 * NowTime are counted in seconds by food's once-per-second coroutine.
 */
using UnityEngine;

public class foodItem : MonoBehaviour
{
    public int id;
    public AudioClip EatClip;
    public int HpPlus;
    public int FoodPlus;
    public buffs FoodBuff;

    private AudioSource AU;
    private food Food;
    

    void Start()
    {
        Food = FindObjectOfType<food>().GetComponent<food>();
        AU = transform.parent.GetComponent<AudioSource>();
    }

    public void Eat()
    {
        Food.CheckFood(id,HpPlus,FoodPlus,FoodBuff);
        // The sound plays even when CheckFood ignores the call.
        AU.PlayOneShot(EatClip);
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse0)&&Inventory.AnotherPanelOpen==false&&Inventory.InvenOpen==false)
        {
            Eat();
        }
    }
}
[System.Serializable]
public class buffs
{
    public FoodBuffs buffType;
    public int BuffLvl;
    public int Value;
    public int useTime;
    public int NowTime;
    
}
