/*
 * Drives a hostile NavMesh mob through four coroutines started in Awake: idle wandering with leash
 * and despawn, chasing and hitting the player, hitting buildings, and syncing the run animation.
 * The trigger callbacks write PlayerInCollider and destroyingBuilding, which those coroutines
 * poll. Mob calls Deaded when health runs out. Deaded stops every coroutine, awards experience,
 * starts the spawn point's reload, and after 4 seconds scatters loot and removes the object.
 * StartRaid restarts the combat coroutines without wandering and sends the mob toward a bed.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public int MaxDistance = 75;
    Mob mob;
    NavMeshAgent EnemyAI;
    bool PlayerInCollider;
    bool Dead;
    food PlayerHealth;
    AudioSource AU;
    Animator anim;
    [Header("Clips")]
    [SerializeField]
    AudioClip[] IdleSounds;
    [SerializeField]
    AudioClip SeekSound;
    [SerializeField]
    AudioClip Swing;
    public GameObject DeadParticle;
    Transform Player;
    [HideInInspector]
    public EnemySpawn Spawn;
    building destroyingBuilding;
    bool Attack;
    /// <summary>
    /// Requires a Mob, NavMeshAgent and AudioSource on this object, an Animator on its first child,
    /// and a tagged Player in the scene.
    /// </summary>
    void Awake()
    {
        mob = GetComponent<Mob>();
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        EnemyAI = GetComponent<NavMeshAgent>();
        AU = GetComponent<AudioSource>();
        anim = transform.GetChild(0).GetComponent<Animator>();
        StartCoroutine(RandomDistance());
        StartCoroutine(GotoPlayer());
        StartCoroutine(DestoyBuild());
        StartCoroutine(CheckSpeed());
    }
    /// <summary>
    /// Only the first building touched is kept, and it stays the target until its trigger is
    /// exited.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerInCollider = true;
        }
        if (other.gameObject.GetComponent<building>())
        {
            if (destroyingBuilding == null)
            {
                if (other.GetComponent<building>() != null)
                {
                    destroyingBuilding = other.GetComponent<building>();
                }
            }
        }
    }
    /// <summary>
    /// Stopping distance goes back to 1 here after GotoPlayer raised it to 2 for melee range.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player" && !Dead)
        {
            PlayerInCollider = false;
            anim.SetBool("Attack", false);
            EnemyAI.stoppingDistance = 1.0f;
        }
        // Clears the target only when the collider leaving is that building.
        if (col.GetComponent<building>() == destroyingBuilding)
        {
            destroyingBuilding = null;
        }
    }
    System.Collections.IEnumerator CheckSpeed()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Unity's Vector3 equality is approximate, so a near-zero velocity also counts as
            // stopped.
            if (EnemyAI.velocity == new Vector3(0, 0, 0))
            {
                anim.SetBool("Run", false);
            }
            else
            {
                anim.SetBool("Run", true);
            }
        }

    }
    /// <summary>
    /// One hit cycle lasts 1.5 seconds: swing on, 0.5 s, damage of mob.Dmg, 0.5 s, swing off, 0.5
    /// s.
    /// </summary>
    System.Collections.IEnumerator DestoyBuild()
    {
        while (true)
        {
            if (destroyingBuilding != null)
            {
                anim.SetBool("Attack", true);
                yield return new WaitForSeconds(0.5f);
                // Rechecked after the wait because OnTriggerExit may have cleared the target in
                // the meantime.
                if (destroyingBuilding != null)
                {
                    destroyingBuilding.Health -= mob.Dmg;
                }
                yield return new WaitForSeconds(0.5f);
                anim.SetBool("Attack", false);
            }
            yield return new WaitForSeconds(0.5f);
        }

    }
    System.Collections.IEnumerator GotoPlayer()
    {
        bool AnimPlayed = false;
        while (true)
        {
            if (!Dead)
            {
                // Entering 15 units starts an engagement. The seek sound plays once, because the
                // inner loop below keeps control until the player leaves range.
                if (Vector3.Distance(transform.position, Player.position) <= 15)
                {
                    Attack = true;
                    Player = GameObject.FindGameObjectWithTag("Player").transform;
                    if (PlayerHealth == null)
                    {
                        PlayerHealth = FindObjectOfType<food>();
                    }
                    AU.PlayOneShot(SeekSound);
                    EnemyAI.stoppingDistance = 2.0f;
                }
            }
            if (Attack)
            {
                EnemyAI.SetDestination(Player.position);
                // Each pass takes 1 second. The player takes mob.Dmg only if still in the trigger
                // 0.5 s after a swing began in the same pass, so contact costs at most one hit per
                // second.
                while (!Dead && Vector3.Distance(transform.position, Player.position) <= 15)
                {
                    EnemyAI.SetDestination(Player.position);
                    if (PlayerInCollider)
                    {
                        anim.SetBool("Attack", true);
                        AU.PlayOneShot(Swing);
                        AnimPlayed = true;
                    }
                    yield return new WaitForSeconds(0.5f);
                    if (PlayerInCollider)
                    {
                        if (AnimPlayed)
                        {
                            PlayerHealth.TakeDamage(mob.Dmg);
                        }
                    }
                    AnimPlayed = false;
                    EnemyAI.SetDestination(Player.position);
                    yield return new WaitForSeconds(0.5f);
                }
                // Attack is cleared only when the player is out of range, which hands control back
                // to RandomDistance.
                if (Vector3.Distance(transform.position, Player.position) > 15)
                {
                    anim.SetBool("Attack", false);
                    Attack = false;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }

    }
    /// <summary>
    /// While not attacking, waits 10 to 13 seconds, since the integer range excludes 14. It then
    /// plays a random idle clip, which needs at least one IdleSounds entry, and walks to a point
    /// offset -9 to 8 on x and z.
    /// </summary>
    IEnumerator RandomDistance()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        while (true)
        {
            if (!Attack)
            {
                int TimeForNewWaypoint = Random.Range(10, 14);
                yield return new WaitForSeconds(TimeForNewWaypoint);
                int RandomSoundForPlayOneShot = Random.Range(0, IdleSounds.Length);
                AU.PlayOneShot(IdleSounds[RandomSoundForPlayOneShot]);
                int x = Random.Range(-9, 9);
                int z = Random.Range(-9, 9);
                Vector3 nextPos = new Vector3(x + transform.position.x, transform.position.y, z + transform.position.z);
                // Attack is checked again because GotoPlayer may have started an engagement during
                // the wait.
                if (!Attack)
                {
                    if (Spawn != null)
                    {
                        // Leash: if the new point would be more than MaxDistance from the spawn
                        // point, the mob heads back to the spawn instead.
                        if (Vector3.Distance(nextPos, Spawn.transform.position) > MaxDistance)
                        {
                            EnemyAI.SetDestination(Spawn.transform.position);
                        }
                        else
                        {
                            EnemyAI.SetDestination(nextPos);
                        }
                    }
                    else
                    {
                        EnemyAI.SetDestination(nextPos);
                    }
                }
                // Run may be set while the mob is not moving; CheckSpeed corrects it within 0.5 s.
                anim.SetBool("Run", true);
                // Beyond 75 units from the player, the mob despawns and clears Spawned so its
                // spawn point can produce another.
                if (Vector3.Distance(transform.position, Player.position) > 75f)
                {
                    if (Spawn != null)
                    {
                        Spawn.Spawned = false;
                    }
                    Destroy(this.gameObject);
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    public void Deaded()
    {
        Dead = true;
        EnemyAI.enabled = false;
        anim.SetBool("dead", true);
        anim.SetBool("Attack", false);
        FindObjectOfType<LevelSystem>().AddExp(mob.Exp);
        // Must come before starting DestoyTime, or that coroutine would be stopped as well.
        StopAllCoroutines();
        if (Spawn != null)
        {
            Spawn.WaitSpawn();
        }
        StartCoroutine(DestoyTime());
    }
    public void StartRaid(Transform bed)
    {
        // RandomDistance is left out, so a raider neither wanders nor despawns by distance.
        // GotoPlayer takes over the destination once the player is within 15 units.
        StopAllCoroutines();
        StartCoroutine(GotoPlayer());
        StartCoroutine(DestoyBuild());
        StartCoroutine(CheckSpeed());
        StartCoroutine(RaidBed(bed));
    }
    IEnumerator RaidBed(Transform RaidPoint)
    {
        EnemyAI.SetDestination(RaidPoint.position);
        yield break;
    }
    IEnumerator DestoyTime()
    {
        // The 4-second delay leaves time for the death animation before loot appears.
        yield return new WaitForSeconds(4f);
        for (int i = 0; i < mob.Drop.Length; i++)
        {
            int z = 0;
            // The body breaks on its first pass either way, so each drop entry is rolled exactly
            // once.
            while (z <= mob.Drop.Length)
            {
                // Random.Range(0, 100) gives 0 to 99, so Chance 30 drops about 30% of the time,
                // 100 always drops and 0 never does.
                if (Random.Range(0, 100) >= mob.Drop[i].Chance)
                {
                    break;
                }
                else
                {

                    // The +1 makes MaxCount inclusive, so MinCount 1 and MaxCount 3 give 1 to 3
                    // items.
                    int dropCount = Random.Range(mob.Drop[i].MinCount, mob.Drop[i].MaxCount + 1);
                    int height = 1;
                    for (int h = 0; h < dropCount; h++)
                    {
                        // DropID is 1-based: ID 5 picks child 4 of the prefab parent. Items stack
                        // 1, 2, 3… units above the body.
                        GameObject Drop = Instantiate(Inventory.PrefabsParentStatic.transform.GetChild(mob.Drop[i].DropID - 1).gameObject, new Vector3(transform.position.x, transform.position.y + height, transform.position.z), Quaternion.identity);
                        Drop.AddComponent<ItemPos>();
                        // The same value, -2 to 1, is applied to x and z, so items are pushed
                        // along a diagonal. The prefab needs a Rigidbody.
                        int force = Random.Range(-2, 2);
                        Drop.GetComponent<Rigidbody>().AddForce(new Vector3(force, 0, force));
                        height++;
                    }
                    break;
                }
                

            }

        }
        Instantiate(DeadParticle, transform.position, Quaternion.identity);
        Destroy(this.gameObject);

    }
}
