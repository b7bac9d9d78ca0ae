/*
 * Turns a placed building into a serializable record and applies part of such a record back. Save
 * reads the id from the attached building component, the world position and Euler rotation, and
 * then adds plant, bed or chest data depending on the attached plant and the object's tag. LoadPos
 * restores only the plant water and fertilizer levels and the main-spawn choice; position,
 * rotation and growth time are not applied here.
 */
using UnityEngine;

public class BuildingSave : MonoBehaviour
{
    public int ID;
    public Vector3 Pos;
    public Vector3 Rotation;
    /// <summary>
    /// Before copying them into the record, Save also writes ID, Pos and Rotation into this
    /// component's public fields.
    /// </summary>
    public BuildingSaveValues Save()
    {
        ID = GetComponent<building>().id;
        BuildingSaveValues Save = new BuildingSaveValues();
        Pos = GetComponent<Transform>().position;
        Rotation = GetComponent<Transform>().rotation.eulerAngles;
        Save.ID = ID;
        Save.PosX = Pos.x;
        Save.PosY = Pos.y;
        Save.PosZ = Pos.z;
        Save.RotX = Rotation.x;
        Save.RotY = Rotation.y;
        Save.RotZ = Rotation.z;
        // When no plant is attached, IsPlant, TimeToGrow, WaterLevel and fertilizerLevel stay at
        // their defaults of false and zero.
        if (GetComponent<building>().plant)
        {
            Plant Plant = GetComponent<building>().plant;
            Save.IsPlant = true;
            Save.TimeToGrow = Plant.GrowthTime;
            Save.WaterLevel = Plant.WaterLevel;
            Save.fertilizerLevel = Plant.fertilizerLevel;
        }
        if (this.gameObject.tag=="Bed")
        {
            // The main-spawn flag is read from the bed component on the third child.
            Save.MainSpawn = transform.GetChild(2).GetComponent<bed>().IsMain;
        }
        if (this.gameObject.tag=="Chest")
        {
            // The chest snapshot is built from the Create component on the second child; for every
            // other tag chestSave stays null.
            Save.chestSave = new ChestSave(gameObject.transform.GetChild(1).GetComponent<Create>());
        }
        return Save;
    }
    public void  LoadPos(BuildingSaveValues values)
    {
          
        if (GetComponent<building>().plant)
        {
            Plant Plant = GetComponent<building>().plant;               
            Plant.WaterLevel = values.WaterLevel;
            Plant.fertilizerLevel = values.fertilizerLevel;           
        }     
        // Only a bed whose record was the main spawn calls BedManager, and it passes the second
        // child as the spawn point; other beds leave the current spawn unchanged.
        if (gameObject.tag=="Bed" && values.MainSpawn)
        {
            FindObjectOfType<BedManager>().SetSpawn(transform.GetChild(1));
        }
    }
  
}
/// <summary>
/// Position and rotation are stored as separate floats, one per axis, in the same order Save reads
/// them.
/// </summary>
[System.Serializable]
public class BuildingSaveValues
{
    public int ID;
    public float PosX;
    public float PosY;
    public float PosZ;
    public float RotX;
    public float RotY;
    public float RotZ;
    public bool IsPlant;
    public float TimeToGrow;
    public float WaterLevel;
    public float fertilizerLevel;
    public ChestSave chestSave;
    public bool MainSpawn;
} 
