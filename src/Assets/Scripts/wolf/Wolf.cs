/*
 * Drives a wolf's behaviour: joining or founding a pack, wandering near the pack's point, hunting
 * the player or an animal, and dying with loot. Awake only starts CheckPack. The four looping
 * coroutines begin once a pack exists, through SetInPack or CreatePack, because each of them reads
 * ThisPack. The pack's PlayerAttack and AnimalsAttack flags switch the chase loops on and off,
 * while trigger callbacks set the in-range flags that decide swings and damage. Deaded stops every
 * coroutine and runs DestoyTime, which spawns drops and removes the wolf after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(AudioSource), typeof(NavMeshAgent), typeof(Mob))]
public class Wolf : MonoBehaviour
{
    #region Vars

    private Mob mob;

    /// <summary>
    /// Passed to the pack only when this wolf founds one in CreatePack.
    /// </summary>
    public int MaxWolfs = 3;


    NavMeshAgent WolfAI;


    /// <summary>
    /// Set while the player stays in the trigger and cleared on exit; the chase loops read these
    /// flags to decide whether to swing and deal damage.
    /// </summary>
    bool PlayerInCollider;
    bool AnimalInCollider; // Может зацепить боара или другое животное

    bool Dead;

    food PlayerHealth;

    AudioSource AU;

    Animator anim;

    [Header("Clips")]
    [SerializeField] AudioClip[] IdleSounds;
    [SerializeField] AudioClip SeekSound;
    [SerializeField] AudioClip Swing;

    public GameObject DeadParticle;

    Transform Player;
    Transform Animal;
    /// <summary>
    /// True while the player chase is active; RandomDistance skips wandering while either of these
    /// is set.
    /// </summary>
    bool Attack;
    bool AttackAnimal;

    [HideInInspector] public WolfsPack ThisPack;

    public bool Leader;

    public int FindRange;

    #endregion


    void Awake()
    {
        mob = GetComponent<Mob>();
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        WolfAI = GetComponent<NavMeshAgent>();
        AU = GetComponent<AudioSource>();

        // The Animator is taken from the first child, so the model must be child 0.
        anim = transform.GetChild(0).GetComponent<Animator>();
        // The coroutine waits before deciding whether this wolf must found its own pack.
        StartCoroutine(CheckPack());
    }

    public void SetInPack(WolfsPack pack)
    {
        ThisPack = pack;

        // Assigns the pack before starting the loops, since every loop dereferences ThisPack.
        StartCoroutine(RandomDistance());
        StartCoroutine(GotoPlayer());
        StartCoroutine(AttackingAnimal());
        StartCoroutine(CheckSpeed());
    }

    void CreatePack()
    {
        ThisPack = gameObject.AddComponent<WolfsPack>();
        ThisPack.Wolfs = new List<Wolf>();
        ThisPack.Wolfs.Add(GetComponent<Wolf>());
        // The founder is the first and only member, and it becomes the leader.
        ThisPack.SettSettings(MaxWolfs, FindRange,gameObject);

        Leader = true;
        StartCoroutine(RandomDistance());
        StartCoroutine(GotoPlayer());
        StartCoroutine(AttackingAnimal());
        StartCoroutine(CheckSpeed());
    }

    public void SetAnimal(GameObject animal)
    {
        // A component converts to true only when it exists, so this tests for a BoarAI.
        bool isBoar = animal.GetComponent<BoarAI>();

        // A lone wolf ignores boars and keeps its current target.
        if (isBoar && ThisPack.Wolfs.Count == 1) // Проверка Боар ли это или может 1 волк
            return;

        Animal = animal.transform;
    }

    #region OnTriggers

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerInCollider = true;
            return;
        }

        if (other.tag == "NonAgressiveAnimal")
            AnimalInCollider = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player" && !Dead)
        {
            PlayerInCollider = false;
            anim.SetBool("Attack", false);
            // Leaving range restores the default stopping distance of 1, which replaces the 3 or 2
            // set when a hunt starts.
            WolfAI.stoppingDistance = 1;
            return;
        }
        if (col.tag == "NonAgressiveAnimal" && !Dead)
        {
            AnimalInCollider = false;
            anim.SetBool("Attack", false);
            WolfAI.stoppingDistance = 1;
        }
    }

    #endregion

    #region IEnumerators

    IEnumerator CheckPack()
    {
        yield return new WaitForSeconds(1);

        // If SetInPack has not assigned a pack within one second, this wolf creates its own.
        if (ThisPack == null)
            CreatePack();
    }

    IEnumerator CheckSpeed()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Unity's Vector3 equality is approximate, so near-zero velocity also counts as
            // standing still.
            if (WolfAI.velocity == new Vector3(0, 0, 0))
            {
                anim.SetBool("Run", false);
            }
            else
            {
                anim.SetBool("Run", true);
            }
        }
    }

    IEnumerator GotoPlayer()
    {
        bool AnimPlayed = false;

        while (true)
        {
            // Each pass re-finds the player and plays the seek sound while the pack attacks the
            // player.
            if (!Dead && ThisPack.PlayerAttack)
            {
                Attack = true;
                Player = GameObject.FindGameObjectWithTag("Player").transform;

                if (PlayerHealth == null)
                    PlayerHealth = FindObjectOfType<food>();

                AU.PlayOneShot(SeekSound);
                WolfAI.stoppingDistance = 3;
            }

            if (Attack)
            {
                WolfAI.SetDestination(Player.position);

                // One cycle lasts one second. The wolf swings if the player is in range, waits 0.5
                // s, and deals damage only if the player is still in range after that swing.
                while (!Dead && ThisPack.PlayerAttack)
                {
                    WolfAI.SetDestination(Player.position);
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
                            PlayerHealth.TakeDamage(mob.Dmg);
                    }
                    // Resetting here keeps damage from landing on a cycle where no swing started.
                    AnimPlayed = false;
                    WolfAI.SetDestination(Player.position);
                    yield return new WaitForSeconds(0.5f);
                }
                // A loop that ended because of death leaves Attack set; it is only cleared when
                // the pack stops attacking the player.
                if (!ThisPack.PlayerAttack)
                {
                    anim.SetBool("Attack", false);
                    Attack = false;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator AttackingAnimal()
    {
        bool AnimPlayed = false;

        while (true)
        {
            if (!Dead && ThisPack.AnimalsAttack)
            {
                AttackAnimal = true;

                AU.PlayOneShot(SeekSound);
                WolfAI.stoppingDistance = 2; // относится к волкам
            }


            if (AttackAnimal)
            {
                // Without a target, the in-range flag is cleared so no swing starts.
                if (Animal == null)
                    AnimalInCollider = false;

                if (Animal != null)
                    WolfAI.SetDestination(Animal.position);

                // This mirrors the player loop: swing, wait 0.5 s, then damage the animal's Mob
                // only if it is still in range and still exists.
                while (!Dead && ThisPack.AnimalsAttack)
                {
                    if (Animal != null)
                        WolfAI.SetDestination(Animal.position);

                    if (AnimalInCollider)
                    {
                        anim.SetBool("Attack", true);
                        AU.PlayOneShot(Swing);
                        AnimPlayed = true;

                    }
                    yield return new WaitForSeconds(0.5f);

                    if (AnimalInCollider)
                    {
                        if (AnimPlayed && Animal != null)
                            Animal.GetComponent<Mob>().TakeDamage(mob.Dmg, false);

                    }
                    AnimPlayed = false;

                    if (Animal != null)
                        WolfAI.SetDestination(Animal.position);

                    yield return new WaitForSeconds(0.5f);
                }
                if (!ThisPack.AnimalsAttack)
                {
                    anim.SetBool("Attack", false);
                    AttackAnimal = false;
                }
            }


            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator RandomDistance()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        while (true)
        {
            if (!Attack && !AttackAnimal)
            {
                // The integer overload excludes the upper bound, so the wait is 10 to 13 seconds.
                int waitTime = Random.Range(10, 14);
                yield return new WaitForSeconds(waitTime);
                int sound = Random.Range(0, IdleSounds.Length);
                AU.PlayOneShot(IdleSounds[sound]);

                // Offsets run from -9 to 8 around the pack's point, keeping its height at the
                // wolf's own y.
                int x = Random.Range(-9, 9);
                int z = Random.Range(-9, 9);
                Vector3 pos = new Vector3(x + ThisPack.Point.x, transform.position.y, z + ThisPack.Point.z);
                WolfAI.SetDestination(pos);

                // A wolf more than 75 units from the player despawns.
                if (Vector3.Distance(gameObject.transform.position, Player.position) > 75)
                    Destroy(gameObject);
            }


            yield return new WaitForSeconds(1);
        }
    }

    #endregion

    public void Deaded()
    {

        // A leader hands off to the pack through DeadLeader; any other member just leaves the
        // list.
        if (Leader)
        {
            ThisPack.DeadLeader();
        }
        else if (ThisPack != null)
        {
            ThisPack.Wolfs.Remove(this);
        }

        Dead = true;
        WolfAI.enabled = false;
        anim.SetBool("dead", true);
        anim.SetBool("Attack", false);
        FindObjectOfType<LevelSystem>().AddExp(mob.Exp);
        // Stopping all coroutines ends the hunt and wander loops; DestoyTime is started afterwards
        // so it still runs.
        StopAllCoroutines();
        StartCoroutine(DestoyTime());

    }

    IEnumerator DestoyTime()
    {
        yield return new WaitForSeconds(4);

        for (int I = 0; I < mob.Drop.Length; I++)
        {
            // The inner loop always breaks after its first pass, so each drop entry is rolled
            // once.
            for (int i = 0; i < mob.Drop.Length; i++)
            {
                // The Chance value is a percentage; for example, Chance 25 succeeds when the roll
                // of 0 to 99 is below 25.
                if (Random.Range(0, 100) < mob.Drop[I].Chance)
                {
                    // Adding one makes MaxCount inclusive, so min 1 and max 3 gives 1 to 3 items.
                    int dropCount = Random.Range(mob.Drop[I].MinCount, mob.Drop[I].MaxCount + 1);
                    int height = 1;
                    for (int j = 0; j < dropCount; j++)
                    {


                        // DropID is one-based: ID 1 maps to child 0 of the prefab parent. Each
                        // item spawns one unit higher than the previous one.
                        GameObject drop = Instantiate(Inventory.PrefabsParentStatic.transform.GetChild(mob.Drop[I].DropID - 1).gameObject, new Vector3(transform.position.x, transform.position.y + height, transform.position.z), Quaternion.identity);
                        drop.AddComponent<ItemPos>();
                        // The integer overload gives -2 to 1, and the same value is used for both
                        // x and z.
                        float force = Random.Range(-2, 2);
                        drop.GetComponent<Rigidbody>().AddForce(new Vector3(force, 0, force));
                        height++;
                    }
                }
                break;
            }
        }

        Instantiate(DeadParticle, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
