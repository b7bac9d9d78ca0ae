/*
 * A cow flees from the player whenever TakeDamage is called.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource), typeof(NavMeshAgent), typeof(Mob))]
public class CowAI : AnimalAI
{
    public void TakeDamage()
    {
        Flee();
    }
}
