/*
 * Base for NavMeshAgent animals. Flee runs the animal away from the player at RunSpeed for
 * FleeTime seconds. Deaded stops the agent, plays the death animation and gives the mob's
 * experience when the player made the kill. After DeadTime it spawns drops and an optional
 * particle, then destroys the object. Subclasses share the mob, agent, player and animator
 * references that Awake takes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class AnimalAI : MonoBehaviour
{
    [SerializeField] private float FleeDistance = 15f;
    [SerializeField] private float FleeTime = 5f;
    [SerializeField] private float RunSpeed = 6f;
    [SerializeField] private float DeadTime = 4f;
    public GameObject DeadParticle;
    protected Mob mob;
    protected NavMeshAgent Agent;
    protected Transform Player;
    protected Animator anim;
    protected bool Dead;
    float WalkSpeed;

    protected virtual void Awake()
    {
        mob = GetComponent<Mob>();
        Agent = GetComponent<NavMeshAgent>();
        // Awake needs a Player-tagged object, and the Animator is looked up on the first child.
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        anim = transform.GetChild(0).GetComponent<Animator>();
        // The walking speed is kept so the end of a flee can restore it.
        WalkSpeed = Agent.speed;
    }

    protected void Flee()
    {
        if (Dead)
        {
            return;
        }
        // Stopping first makes a new hit restart the flee timer instead of running two flee loops.
        StopAllCoroutines();
        StartCoroutine(Fleeing());
    }

    IEnumerator Fleeing()
    {
        Agent.speed = RunSpeed;
        if (anim != null)
        {
            anim.SetBool("Run", true);
        }
        float timer = 0;
        while (timer < FleeTime)
        {
            Vector3 away = transform.position - Player.position;
            away.y = 0;
            // The destination is re-aimed every half second, FleeDistance away from the player
            // horizontally. Player (0,0,0) and animal (3,0,4) give (12,0,16) with the default 15.
            Agent.SetDestination(transform.position + away.normalized * FleeDistance);
            yield return new WaitForSeconds(0.5f);
            // The timer counts waits, so FleeTime 5 re-aims ten times.
            timer += 0.5f;
        }
        Agent.speed = WalkSpeed;
        if (anim != null)
        {
            anim.SetBool("Run", false);
        }
    }

    public void Deaded(bool byPlayer)
    {
        Dead = true;
        // This ends any flee or fight before its speed and flag resets run. Dead also blocks later
        // Flee calls.
        StopAllCoroutines();
        Agent.enabled = false;
        if (anim != null)
        {
            anim.SetBool("Attack", false);
            anim.SetBool("dead", true);
        }
        if (byPlayer)
        {
            FindObjectOfType<LevelSystem>().AddExp(mob.Exp);
        }
        StartCoroutine(DestoyTime());
    }

    IEnumerator DestoyTime()
    {
        yield return new WaitForSeconds(DeadTime);
        ItemDrop.Spawn(mob.Drop, transform.position);
        if (DeadParticle != null)
        {
            Instantiate(DeadParticle, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }
}
