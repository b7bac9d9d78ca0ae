/*
 * A spawn point that keeps at most one Enemy alive. Regular points spawn only when asked through
 * Spawn, by EnemySpawnManager or EnemyRaid. Fort points spawn on their own every 10 seconds while
 * the player is within 75 units. WaitToSpawn blocks respawning for reloadTime seconds after a
 * regular spawn or any death. Enemy clears Spawned when it despawns by distance, and the manager
 * also resets it.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    public int reloadTime = 180;
    public GameObject EnemyPrefab;
    public Transform Player;
    public EnemySpawnManager ESM;
    public Enemy SpawnedEnemy;
    public bool Spawned;
    
    public bool FortSpawn;
    bool WaitSpawned;
    void Start()
    {
        if(FortSpawn)
        {
            StartCoroutine(FortSpawnCheck());
        }
    }
    public bool Spawn()
    {
        // Requires the player within 150 units, no living enemy (a destroyed Unity object compares
        // equal to null), no reload in progress, and a regular point. The manager counts a spawn
        // only when this returns true.
        if (Vector3.Distance(transform.position, Player.position) < 150f && SpawnedEnemy == null && !WaitSpawned && !FortSpawn)
        {
            GameObject Enemyspawn = Instantiate(EnemyPrefab, transform.position, Quaternion.identity);
            SpawnedEnemy = Enemyspawn.GetComponent<Enemy>();
            Enemyspawn.GetComponent<Enemy>().Spawn = GetComponent<EnemySpawn>();
            Spawned = true;
            StartCoroutine(WaitToSpawn());
            return true;
        }
        return false;
    }
    /// <summary>
    /// Called by Enemy.Deaded so that a death also starts the reload.
    /// </summary>
    public void WaitSpawn()
    {
        StartCoroutine(WaitToSpawn());
    }
    System.Collections.IEnumerator WaitToSpawn()
    {
        WaitSpawned = true;
        yield return new WaitForSeconds(reloadTime);
        WaitSpawned = false;
    }
    System.Collections.IEnumerator FortSpawnCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            if (Vector3.Distance(transform.position, Player.position) < 75f)
            {
                // Fort spawns start no reload; they wait for Spawned to be cleared.
                if (!Spawned && !WaitSpawned)
                {
                    GameObject Enemyspawn = Instantiate(EnemyPrefab, transform.position, Quaternion.identity);
                    SpawnedEnemy = Enemyspawn.GetComponent<Enemy>();
                    Enemyspawn.GetComponent<Enemy>().Spawn = GetComponent<EnemySpawn>();
                    Spawned = true;
                }
            }
        }

    }


}
