/*
 * Keeps a count of live enemies from regular spawn points, EnemyInMap, and fills the map up to
 * MaxEnemy. Spawning resets every point's Spawned flag and starts a loop that runs every 5
 * seconds. On each pass it asks each point to spawn while the count is below MaxEnemy, and
 * decrements the count for points whose enemy is gone. Spawned becomes true only when the loop
 * condition fails.
 */
using System.Collections;
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
    public int MaxEnemy = 10;
    [SerializeField]
    DayCicle DayCycle;
    public Transform SpawnParent;
    public int EnemyInMap;
    public bool Spawned;

    public void Spawning()
    {
        for (int i = 0; i < SpawnParent.childCount; i++)
        {
            SpawnParent.GetChild(i).GetComponent<EnemySpawn>().Spawned = false;
        }
        StartCoroutine(WaitToSpawn());
    }
    IEnumerator WaitToSpawn()
    {
        while (EnemyInMap <= MaxEnemy || EnemyInMap < SpawnParent.childCount)
        {
            for (int i = 0; i < SpawnParent.childCount; i++)
            {
                // A point is asked only while the count is below MaxEnemy, and fort points are
                // never counted.
                if (EnemyInMap < MaxEnemy && SpawnParent.GetChild(i).GetComponent<EnemySpawn>().Spawn())
                {
                    if(!SpawnParent.GetChild(i).GetComponent<EnemySpawn>().FortSpawn)
                    {
                        EnemyInMap++;
                    }
                }
                // A destroyed enemy compares equal to null. Clearing Spawned ensures each lost
                // enemy is subtracted only once.
                if (SpawnParent.GetChild(i).GetComponent<EnemySpawn>().SpawnedEnemy == null && SpawnParent.GetChild(i).GetComponent<EnemySpawn>().Spawned)
                {
                    if (!SpawnParent.GetChild(i).GetComponent<EnemySpawn>().FortSpawn)
                    {
                        EnemyInMap--;
                        SpawnParent.GetChild(i).GetComponent<EnemySpawn>().Spawned = false;
                    }
                    
                }
            }
            yield return new WaitForSeconds(5f);

        }
        Spawned = true;

    }
}
