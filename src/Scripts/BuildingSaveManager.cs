using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rebuilds saved buildings from prefabs and collects every BuildingSave under BuildingParent and
/// PlantParent into one list.
/// </summary>
public class BuildingSaveManager : MonoBehaviour
{
    public Buildings BuildingPrefabs;
    /// <summary>
    /// Static so other code can read it; it is overwritten from the storage on each load.
    /// </summary>
    public static bool FirstSave = true;
    public Transform BuildingParent;
    public Transform PlantParent;
    public void LoadBuilds(BuildingStorage buildings)
    {
        FirstSave = buildings.FirstSave;
        // Saves made by SaveBuilds already contain the scene's plants, so the pre-placed plants
        // are removed to avoid duplicates. Destroy is deferred to the end of the frame, so
        // childCount stays stable while this loop runs.
        if (!buildings.FirstSave)
        {
            for (int i = 0; i < PlantParent.childCount; i++)
            {
                for (int b = 0; b < PlantParent.GetChild(i).childCount; b++)
                {
                    Destroy(PlantParent.GetChild(i).GetChild(b).gameObject);
                }
            }
        }
        for (int i = 0; i < buildings.BuildingSaves.Count; i++)
        {
            // The saved ID indexes BuildingPrefabs.buildings directly, so prefab order must stay
            // the same between save and load. An ID outside the array throws.
            GameObject SaveBuilding = Instantiate(BuildingPrefabs.buildings[buildings.BuildingSaves[i].ID],new Vector3(buildings.BuildingSaves[i].PosX, buildings.BuildingSaves[i].PosY, buildings.BuildingSaves[i].PosZ),Quaternion.Euler(buildings.BuildingSaves[i].RotX, buildings.BuildingSaves[i].RotY, buildings.BuildingSaves[i].RotZ));         
            // Restored plants also end up under BuildingParent, so the next save collects them
            // from here rather than from PlantParent.
            SaveBuilding.transform.parent = BuildingParent;        
            SaveBuilding.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            SaveBuilding.GetComponent<Rigidbody>().isKinematic = true;          
            // SaveBuilds only records children that carry BuildingSave, so without this a restored
            // building would be dropped on the next save.
            if (!SaveBuilding.GetComponent<BuildingSave>()) { SaveBuilding.AddComponent<BuildingSave>(); }
            if (SaveBuilding.GetComponent<Plant>())
            {
                Plant Plant = SaveBuilding.GetComponent<Plant>();
                Plant.GrowthTime = buildings.BuildingSaves[i].TimeToGrow;
                // GrowthTime must be assigned before this check; a plant saved at or past its
                // TimeToGrow spawns its grown form immediately.
                if (Plant.GrowthTime>=Plant.TimeToGrow)
                {
                    Plant.SpawnPlant();
                }
                Plant.WaterLevel = buildings.BuildingSaves[i].WaterLevel;
                Plant.fertilizerLevel = buildings.BuildingSaves[i].fertilizerLevel;
            }
            if (SaveBuilding.tag=="Bed")
            {
                if (buildings.BuildingSaves[i].MainSpawn)
                {
                    SaveBuilding.transform.GetChild(2).GetComponent<bed>().IsMain = true;
                    FindObjectOfType<BedManager>().SetSpawn(SaveBuilding.transform.GetChild(1)); 
                }
                
            }
            if (SaveBuilding.tag=="Chest")
            {
                Create Chest = SaveBuilding.transform.GetChild(1).GetComponent<Create>();
                for (int b = 0; b < Chest.CountCells; b++)
                {
                    // ItemID 0 marks an empty slot. Other IDs are 1-based indices into the item
                    // prefabs, e.g. ID 3 reads child 2. chestSave.items must hold at least
                    // CountCells entries.
                    if (buildings.BuildingSaves[i].chestSave.items[b].ItemID != 0)
                    {
                        Item SaveItem = Inventory.PrefabsParentStatic.transform.GetChild(buildings.BuildingSaves[i].chestSave.items[b].ItemID - 1).GetComponent<Item>();
                        // A fresh Item receives a copy of the prefab's properties, so the prefab's
                        // own Item is left unchanged.
                        Item item = new Item();
                        item.SetPropertis(SaveItem);
                        item.countItem = buildings.BuildingSaves[i].chestSave.items[b].ItemCount;
                        item.itemDmg.Damage = buildings.BuildingSaves[i].chestSave.items[b].Amount;
                        item.itemDmg.MaxDamage = buildings.BuildingSaves[i].chestSave.items[b].MaxAmount;
                        item.spells.SpellLevel = buildings.BuildingSaves[i].chestSave.items[b].SpellLevel;
                        Chest.items[b] = item;
                    }
                }
            }
            // Build is called last, after all saved state has been applied.
            SaveBuilding.GetComponent<building>().Build();
        }
       
    }
        /// <summary>
        /// Order of the list: BuildingParent children first, then every grandchild of PlantParent.
        /// Objects without BuildingSave are skipped.
        /// </summary>
        public BuildingStorage SaveBuilds()
    {
        BuildingStorage storage = new BuildingStorage();
        storage.BuildingSaves = new List<BuildingSaveValues>();
        for (int i = 0; i < BuildingParent.childCount; i++)
        {
            if (BuildingParent.GetChild(i).GetComponent<BuildingSave>())
            {
                storage.BuildingSaves.Add(BuildingParent.GetChild(i).GetComponent<BuildingSave>().Save());
            }
        }
        for (int i = 0; i < PlantParent.childCount; i++)
        {
            for (int b = 0; b < PlantParent.GetChild(i).childCount; b++)
            {
                if (PlantParent.GetChild(i).GetChild(b).GetComponent<BuildingSave>())
                {
                    storage.BuildingSaves.Add(PlantParent.GetChild(i).GetChild(b).GetComponent<BuildingSave>().Save());
                }
            }
        }
        // Marks the result so the next LoadBuilds clears the scene plants before restoring.
        storage.FirstSave = false;
        return storage;
      
    }
}
[System.Serializable]
public class BuildingStorage
{
    public List<BuildingSaveValues> BuildingSaves;
    public bool FirstSave = true;
   
}
