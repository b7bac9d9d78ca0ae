/*
 * Drives whole-game save and load for the scene. Saveing asks each manager for its snapshot and
 * hands them all to SaveScript.SaveGame, and it also runs on quit. LoadSave runs from Start, reads
 * the saved data and pushes each part back into its component.
 */
using System.Collections;
using UnityEngine;

public class Save : MonoBehaviour
{
    [SerializeField] private Inventory inven;
    [SerializeField] private ItemPosManager itempos;
    [SerializeField] private Temperature temperature;
    [SerializeField] private QuestsManager quest;
    [SerializeField] private DialogsData dialogsData;
    [SerializeField] private WaypointManager WaypointMap;
    [SerializeField] private PlayerSavePos PlayerPos;
    [SerializeField] private TreeSaveManager TreeManager;
    [SerializeField] private BuildingSaveManager BuildManager;
    [SerializeField] private Statistic stats;
    [SerializeField] private LevelSystem LvlSystem;
    [SerializeField] private DayCicle Time;
    [SerializeField] private food Food;
    [SerializeField] TreasureSave TreasureStorage;
    [SerializeField] EntitySave entitysave;
    void Start()
    {

        StartCoroutine(LoadSave());
        
    }
    public void Saveing()
    {
        
        // Must run before the ItemStorage is built, since it fills the ItemsInMap list that the
        // storage copies.
        itempos.SaveItems();
        ItemStorage storage = new ItemStorage(itempos.ItemsInMap);
        TreesStorage Trees =TreeManager.SaveTrees();
        BuildingStorage builds = BuildManager.SaveBuilds();
        TreasureSaveStorage treasures = TreasureStorage.Save();
        EntityStorage entity = entitysave.Save();
        SaveScript.SaveGame(inven, storage,  temperature,quest, dialogsData, PlayerPos, Trees, builds, WaypointMap,stats,LvlSystem,Time, Food,treasures, entity);

    }
    private void OnApplicationQuit()
    {
        Saveing();
    }
    IEnumerator LoadSave()
    {
        MainData data = SaveScript.LoadData();
        // With no save yet, the current scene state is saved first and loading restarts, so the
        // second pass reads that fresh save.
        if (data == null)
        {
            Saveing();
            StartCoroutine(LoadSave());
            yield break;
        }

        PlayerPos.LoadPos(data.PlayerPos);
        inven = data.invendata.LoadInven(inven);
        data.statsData.LoadStats(stats);
        Food = data.foodData.LoadFood(Food);
        inven.goldchecker.DispayGold(inven.money);
        FindObjectOfType<armorManager>().DisplayArmor();
        // Each record is added as a placeholder and then overwritten at index j, which is that
        // placeholder only when ItemsInMap held nothing before this loop.
        for (int j=0; j < data.ItemPosMag.Itemids.Count; j++)
        {
            itempos.AddItem(new ItemPosValues());
            itempos.ItemsInMap[j] = data.ItemPosMag.LoadPos(j);
        }
        itempos.LoadItems();

        temperature.LocationTemp = data.TempData.Temperature;
        quest = data.questAnddialog.LoadQuestData(quest);
        WaypointMap.WaypointIndex = data.WaypointIndex;
        BuildManager.LoadBuilds(data.builds);
        TreasureStorage.LoadTreasure(data.treasureData);
        TreeManager.LoadTrees(data.TreeStorage);
        data.lvlData.LoadData(LvlSystem);
        LvlSystem.ShowSlider();
        // Dialogues load after a short pause, by which point DialogsData.Start has filled the
        // dialogs list that Load indexes.
        yield return new WaitForSeconds(0.1f);
        dialogsData.Load(data.questAnddialog.DialogsData.ToArray());
        
        Time.TimeOfDay = data.timedata.LoadTime();
        Time.LoadSkybox();
        entitysave.Load(data.entityData);
    }
    
}
