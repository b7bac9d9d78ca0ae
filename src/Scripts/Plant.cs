/*
 * Grows a crop in one-second ticks while it has water, at FertilizerBoost speed while fertilizer
 * lasts. When GrowthTime reaches TimeToGrow, it spawns the crop's prefab at SpawnPoint. Once that
 * spawned object is gone, growth restarts from zero. Disabling stops the coroutine, and enabling
 * resumes it from the progress kept in the fields.
 */
using System.Collections;
using UnityEngine;

public class Plant : MonoBehaviour
{
    public float GrowthTime;
    public float TimeToGrow = 300f;
    public float WaterLevel;
    public float fertilizerLevel;
    [SerializeField] private int PlantItemID;
    [SerializeField] private Transform SpawnPoint;
    [Header("Growth")]
    [SerializeField] private float WaterPerSecond = 1f;
    [SerializeField] private float FertilizerPerSecond = 1f;
    [SerializeField] private float FertilizerBoost = 2f;

    private GameObject SpawnedPlant;
    private bool Planted;

    public void AddWater(int water)
    {
        WaterLevel += water;
    }

    public void Addfertilizer(int fertilizer)
    {
        fertilizerLevel += fertilizer;
    }

    public void StartGrowth()
    {
        // Once planted, further calls are ignored.
        if (Planted)
        {
            return;
        }
        Planted = true;
        StartCoroutine(Growth());
    }

    void OnEnable()
    {
        // Re-enabling resumes at the current GrowthTime. A grown crop still present is kept by
        // SpawnPlant's null check, and the loop goes back to waiting for it.
        if (Planted)
        {
            StartCoroutine(Growth());
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Growth()
    {
        while (true)
        {
            while (GrowthTime < TimeToGrow)
            {
                yield return new WaitForSeconds(1f);
                // A tick without water adds no growth. With TimeToGrow 300, boost 2 and enough
                // fertilizer, the crop is done in 150 seconds, using 150 water and 150 fertilizer
                // at the default rates.
                if (WaterLevel > 0)
                {
                    float speed = 1f;
                    if (fertilizerLevel > 0)
                    {
                        speed = FertilizerBoost;
                        fertilizerLevel = Mathf.Max(fertilizerLevel - FertilizerPerSecond, 0);
                    }
                    WaterLevel = Mathf.Max(WaterLevel - WaterPerSecond, 0);
                    // Capped so growth never passes TimeToGrow, which lets the outer loop end on
                    // equality.
                    GrowthTime = Mathf.Min(GrowthTime + speed, TimeToGrow);
                }
            }
            SpawnPlant();
            // Growth restarts only after the spawned object has been destroyed.
            while (SpawnedPlant != null)
            {
                yield return new WaitForSeconds(1f);
            }
            GrowthTime = 0;
        }
    }

    public void SpawnPlant()
    {
        if (SpawnedPlant != null)
        {
            return;
        }
        // PlantItemID is 1-based into the shared prefabs parent, as DropID is in ItemDrop.
        SpawnedPlant = Instantiate(Inventory.PrefabsParentStatic.transform.GetChild(PlantItemID - 1).gameObject, SpawnPoint.position, SpawnPoint.rotation);
        SpawnedPlant.transform.parent = SpawnPoint;
        if (SpawnedPlant.GetComponent<Rigidbody>())
        {
            // Kinematic, so the crop stays on the SpawnPoint it is parented to.
            SpawnedPlant.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
