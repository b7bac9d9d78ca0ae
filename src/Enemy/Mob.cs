/*
 * Holds a creature's stats, loot table and health, and routes every hit and death to whichever AI
 * component sits on the same object. Start captures the inspector health as the maximum and fills
 * the overhead MobUI on child 1. TakeDamage then enforces a 0.5-second window between accepted
 * hits, updates the slider and calls the matching hit reaction. At zero health it calls that
 * component's death handler once.
 */
using UnityEngine;

public class Mob : MonoBehaviour
{
    public string MobName;
    public float Health;
    float MaxHealth;
    public int Dmg;
    public int Exp;
    public int Level;
    public MobType mobtype;
    bool dead;
    [Header("Clips")]
    [SerializeField]
    AudioClip TakeDamageSound;
    [SerializeField]
    AudioClip DeadSound;
    public DropEnemyOrAnimal[] Drop;
    AudioSource AU;
    MobUI mobui;
    void Start()
    {
        AU = GetComponent<AudioSource>();
        mobui = transform.GetChild(1).GetComponent<MobUI>();
        MaxHealth = Health;
        mobui.DisplaySlider(MaxHealth, Health);
        mobui.DisplayPanel(mobtype, Level, MobName);

    }
    bool Cooldown;
    float Timer;
    private void Update()
    {
        // Counts scaled time up to 0.5 s, then reopens the mob to damage.
        if (Cooldown)
        {
            Timer += 1f * Time.deltaTime;
            if(Timer > 0.5f)
            {
                Timer = 0;
                Cooldown = false;
            }
        }
    }
    public void TakeDamage(float dmg, bool byPlayer)
    {
        if(Cooldown)
        {
            return;
        }
        // Set before the dead check, so any hit, even on a dead mob, starts the 0.5 s window in
        // which further hits are ignored.
        Cooldown = true;
        if (dead)
        {
            return;
        }
        // Health can go below zero; the slider simply shows the remaining value.
        Health -= dmg;
        mobui.DisplaySlider(MaxHealth, Health);
        // Only the first matching component, checked in the order deer, boar, chicken, cow, wolf,
        // enemy, gets the hit reaction. Wolves and enemies only play the sound.
        if (GetComponent<deerAI>())
        {
            AU.PlayOneShot(TakeDamageSound);
            GetComponent<deerAI>().TakeDamage();
        }
        else if (GetComponent<BoarAI>())
        {
            AU.PlayOneShot(TakeDamageSound);
            GetComponent<BoarAI>().TakeDamage(byPlayer);
        }
        else if (GetComponent<Chicken>())
        {
            AU.PlayOneShot(TakeDamageSound);
            GetComponent<Chicken>().TakeDamage();
        }
        else if (GetComponent<CowAI>())
        {
            AU.PlayOneShot(TakeDamageSound);
            GetComponent<CowAI>().TakeDamage();
        }
        else if (GetComponent<Wolf>())
        {
            AU.PlayOneShot(TakeDamageSound);
        }
        else if (GetComponent<Enemy>())
        {
            AU.PlayOneShot(TakeDamageSound);
        }
        if (Health <= 0)
        {
            // Marking dead first stops later hits from calling the death handlers again.
            dead = true;
            if (GetComponent<Enemy>())
            {
                GetComponent<Enemy>().Deaded();
            }
            if (GetComponent<Wolf>())
            {
                GetComponent<Wolf>().Deaded();
                return;
            }
            if (GetComponent<BoarAI>())
            {
                GetComponent<BoarAI>().Deaded(byPlayer);
                return;
            }
            if (GetComponent<deerAI>())
            {
                GetComponent<deerAI>().Deaded(byPlayer);
                return;
            }
            if (GetComponent<Chicken>())
            {
                GetComponent<Chicken>().Deaded(byPlayer);
                return;
            }
            if (GetComponent<CowAI>())
            {
                GetComponent<CowAI>().Deaded(byPlayer);
                return;
            }
        }
    }
}
