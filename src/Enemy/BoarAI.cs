/*
 * A boar that fights back. The first player hit starts a chase with a shorter stopping distance
 * that repeats a one-second cycle. Each cycle attacks if the player is inside the boar's trigger,
 * until the boar dies or the player is farther than ChaseDistance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource), typeof(NavMeshAgent), typeof(Mob))]
public class BoarAI : AnimalAI
{
    [SerializeField] private float ChaseDistance = 20f;
    [SerializeField] private float AttackStoppingDistance = 2f;
    bool PlayerInCollider;
    bool Attack;
    food PlayerHealth;

    public void TakeDamage(bool byPlayer)
    {
        // Hits that are not from the player, hits during a fight and hits after death are ignored,
        // so one FightBack runs at a time.
        if (!byPlayer || Attack || Dead)
        {
            return;
        }
        Attack = true;
        StartCoroutine(FightBack());
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerInCollider = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerInCollider = false;
        }
    }

    IEnumerator FightBack()
    {
        if (PlayerHealth == null)
        {
            PlayerHealth = FindObjectOfType<food>();
        }
        // The agent's own stopping distance is saved and restored when the chase loop ends.
        float stoppingDistance = Agent.stoppingDistance;
        Agent.stoppingDistance = AttackStoppingDistance;
        bool AnimPlayed = false;
        while (!Dead && Vector3.Distance(transform.position, Player.position) <= ChaseDistance)
        {
            Agent.SetDestination(Player.position);
            if (PlayerInCollider)
            {
                if (anim != null)
                {
                    anim.SetBool("Attack", true);
                }
                AnimPlayed = true;
            }
            yield return new WaitForSeconds(0.5f);
            // Damage lands only if the player was in the trigger both when the attack animation
            // started and half a second later.
            if (PlayerInCollider && AnimPlayed)
            {
                PlayerHealth.TakeDamage(mob.Dmg);
            }
            AnimPlayed = false;
            if (anim != null)
            {
                anim.SetBool("Attack", false);
            }
            yield return new WaitForSeconds(0.5f);
        }
        Agent.stoppingDistance = stoppingDistance;
        Attack = false;
    }
}
