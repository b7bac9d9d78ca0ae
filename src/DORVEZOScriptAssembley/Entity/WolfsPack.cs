/*
 * Spawns a pack of wolves beside this object and, every 3 seconds, refreshes the shared pack state
 * that the wolves read. That state covers whether the player is within FindRange, a random wander
 * Point near the pack, and, on a slower cycle, which boars, deer, chickens and cows are close
 * enough to hunt. SettSettings must run first, because it fills Player and FindRange and starts
 * the CheckEntity loop. DeadLeader moves leadership to the wolf at index 1. It adds a new
 * WolfsPack to that wolf and re-homes the remaining wolves into it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WolfsPack : MonoBehaviour
{
    public List<Wolf> Wolfs;
    public Vector3 Point;
    public Transform Player;
    public int FindRange;
    public bool PlayerAttack;
    public bool AnimalsAttack;
    /// <summary>
    /// Starts above 99 so the first CheckEntity tick scans for animals at once.
    /// </summary>
    private float Cooldown = 100f;
    GameObject WolfPrefab;
    public void SettSettings(int MaxWolf, int findRange, GameObject wolfPrefab)
    {
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        // The integer overload of Random.Range excludes its upper bound, so MaxWolf 4 yields 0 to
        // 3 wolves.
        int wolfCount = Random.Range(0, MaxWolf);
        int z = 1;
        for (int i = 0; i < wolfCount; i++)
        {
            // Wolves are placed in a line along +z, at 1, 2, 3… units from the pack object.
            GameObject wolf = Instantiate(wolfPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z + z), Quaternion.identity);
            z++;
            Wolf W = wolf.GetComponent<Wolf>();
            Wolfs.Add(W);
            W.SetInPack(GetComponent<WolfsPack>());
            // Removes any WolfsPack component the spawned wolf instance carries, so only this
            // object runs the pack loop.
            Destroy(W.GetComponent<WolfsPack>());
        }
        FindRange = findRange;
        StartCoroutine(CheckEntity());
    }

    private IEnumerator CheckEntity()
    {
        while (true)
        {
            // Cooldown trace: it starts at 100, so the first tick scans and increments to 101. The
            // next tick scans again, resets to 0 and increments to 1. It then climbs for about 99
            // more 3-second ticks before the next pair of scans.
            if (Cooldown > 99f)
            {
                List<GameObject> Animals = new List<GameObject>();
                BoarAI[] Boars = GameObject.FindObjectsOfType<BoarAI>();
                deerAI[] Deer = GameObject.FindObjectsOfType<deerAI>();
                Chicken[] Chickens = GameObject.FindObjectsOfType<Chicken>();
                CowAI[] Cows = GameObject.FindObjectsOfType<CowAI>();
                for (int i = 0; i < Boars.Length; i++)
                {
                    Animals.Add(Boars[i].gameObject);
                }
                for (int i = 0; i < Deer.Length; i++)
                {
                    Animals.Add(Deer[i].gameObject);
                }
                for (int i = 0; i < Chickens.Length; i++)
                {
                    Animals.Add(Chickens[i].gameObject);
                }
                for (int i = 0; i < Cows.Length; i++)
                {
                    Animals.Add(Cows[i].gameObject);
                }
                for (int i = 0; i < Animals.Count; i++)
                {
                    // Each animal in range is passed to every wolf in turn, in the order boars,
                    // deer, chickens, cows.
                    if (Vector3.Distance(transform.position, Animals[i].transform.position) <= FindRange)
                    {
                        AnimalsAttack = true;
                        for (int w = 0; w < Wolfs.Count; w++)
                        {
                            Wolfs[w].SetAnimal(Animals[i]);
                        }
                    }
                }
                if (Cooldown == 101f)
                {
                    Cooldown = 0;
                }
            }
            Cooldown++;
            if (Vector3.Distance(transform.position, Player.position) <= FindRange)
            {
                PlayerAttack = true;
            }
            else
            {
                PlayerAttack = false;
            }
            // Integer Random.Range gives -9 to 8 on each axis, so Point lies in a square of
            // roughly 18 units around the pack.
            int x = Random.Range(-9, 9);
            int z = Random.Range(-9, 9);
            Point = new Vector3(x + transform.position.x, transform.position.y, z + transform.position.z);
            yield return new WaitForSeconds(3.0f);
        }
    }
    public void DeadLeader()
    {
        if (Wolfs.Count != 1)
        {
            // The wolf at index 1 becomes the new leader, and its new WolfsPack runs its own
            // CheckEntity loop.
            Wolfs[1].gameObject.AddComponent<WolfsPack>();
            Wolfs[1].Leader = true;
            WolfsPack WP = Wolfs[1].gameObject.GetComponent<WolfsPack>();
            // MaxWolf 0 makes Random.Range(0, 0) return 0, so no new wolves are spawned. The call
            // only sets Player and FindRange and starts the loop.
            WP.SettSettings(0,FindRange, WolfPrefab);
            WP.Wolfs = new List<Wolf>();
            // Copies the wolves from index 1 onward, so new index i-1 matches old index i, and
            // points each one's ThisPack at the new pack.
            for (int i = 1; i < Wolfs.Count; i++)
            {
                WP.Wolfs.Add(Wolfs[i]);
                WP.Wolfs[i-1].ThisPack = WP;
            }
        }
        
    }
}
