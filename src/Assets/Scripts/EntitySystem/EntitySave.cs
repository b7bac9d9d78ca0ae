/*
 * Saves and restores tamed animals spawned under EntitySpawnParent. Save keeps only children that
 * have a TamedAnimal in the Wait or Active state, recording each one's world position and
 * EntityID. Load instantiates entityList.Entity[EntityID] at each saved position under the same
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntitySave : MonoBehaviour
{

    [SerializeField] Transform EntitySpawnParent;
    [SerializeField] EntityList entityList;

    /// <summary>
    /// Children without a TamedAnimal, or with any other status, are left out of the save.
    /// </summary>
    public EntityStorage Save()
    {
        EntityStorage entityStorage = new EntityStorage();
        entityStorage.entities = new List<EntitySaveSettings>();
        for (int i = 0; i < EntitySpawnParent.childCount; i++)
        {
            if (EntitySpawnParent.GetChild(i).GetComponent<TamedAnimal>())
            {
                if (EntitySpawnParent.GetChild(i).GetComponent<TamedAnimal>().AnimalStaus == TamedStatus.Wait || EntitySpawnParent.GetChild(i).GetComponent<TamedAnimal>().AnimalStaus == TamedStatus.Active)
                {
                    EntitySaveSettings saveSettings = new EntitySaveSettings(EntitySpawnParent.GetChild(i).transform, EntitySpawnParent.GetChild(i).GetComponent<TamedAnimal>().EntityID);
                    entityStorage.entities.Add(saveSettings);
                }
            }

        }
        return entityStorage;
    }
    public void Load(EntityStorage storage)
    {
        
        for(int i = 0; i < storage.entities.Count; i++)
        {
            // EntityID indexes the prefab list directly, and rotation is not stored, so every
            // restored entity starts with identity rotation.
            GameObject Entity = Instantiate(entityList.Entity[storage.entities[i].EntityID], new Vector3(storage.entities[i].Xpos, storage.entities[i].Ypos, storage.entities[i].Zpos), Quaternion.identity);
            Entity.transform.parent = EntitySpawnParent;
            if (Entity.GetComponent<TamedAnimal>())
            {
                // Restored animals always come back in Wait, including those saved as Active.
                Entity.GetComponent<TamedAnimal>().AnimalStaus = TamedStatus.Wait; 
            }
        }
        
    }
}
[System.Serializable]
public class EntityStorage
{
    public List<EntitySaveSettings> entities;


}
[System.Serializable]
public class EntitySaveSettings
{
    public float Xpos;
    public float Ypos;
    public float Zpos;
    public int EntityID;
    public EntitySaveSettings(Transform entity, int id)
    {
        Xpos = entity.position.x;
        Ypos = entity.position.y;
        Zpos = entity.position.z;
        EntityID = id;
    }
}
