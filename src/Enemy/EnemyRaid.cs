/*
 * Triggers spawn points within 100 units of the bed and sends each resulting enemy to raid that
 * bed.
 */
using UnityEngine;


public class EnemyRaid : MonoBehaviour
{
    public Transform bed;
    public EnemySpawnManager ESM;
    public void StartRaid()
    {
        int raided = 0;
        for (int i = 0; i < ESM.SpawnParent.childCount; i++)
        {
            // Spawn may refuse because of player distance, reload time or a fort point, yet an
            // enemy already alive there still gets StartRaid.
            if (Vector3.Distance(ESM.SpawnParent.GetChild(i).transform.position, bed.position) < 100f)
            {
                ESM.SpawnParent.GetChild(i).GetComponent<EnemySpawn>().Spawn();
                if (ESM.SpawnParent.GetChild(i).GetComponent<EnemySpawn>().SpawnedEnemy != null)
                {
                    ESM.SpawnParent.GetChild(i).GetComponent<EnemySpawn>().SpawnedEnemy.StartRaid(bed);
                }
                raided++;
                // Every nearby point counts, whether or not it spawned, so the raid stops after
                // the sixth one.
                if (raided > 5)
                {
                    return;
                }
            }
            }
    }
}
