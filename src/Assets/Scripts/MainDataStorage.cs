/// <summary>
/// Root object of a saved game, bundling every subsystem's snapshot. The constructor builds the
/// inventory, temperature, quest and dialogue, player position, statistics, level, time and food
/// snapshots from the live components. It stores the item, tree, building, treasure and entity
/// storages as the caller built them.
/// </summary>
[System.Serializable]
public class MainData
{
    public ItemStorage ItemPosMag;
    public InventoryData invendata;
    public TemperatureData TempData;
    public QuestAndDialogData questAnddialog;
    public PlayerPosValues PlayerPos;
    public TreesStorage TreeStorage;
    public BuildingStorage builds;
    /// <summary>
    /// Only the waypoint index is kept from the WaypointManager.
    /// </summary>
    public int WaypointIndex;
    public StatisticData statsData;
    public LevelData lvlData;
    public TimeData timedata;
    public FoodData foodData;
    public TreasureSaveStorage treasureData;
    public EntityStorage entityData;
    public MainData(ItemStorage itempos, Inventory inven, Temperature temp, QuestsManager quests, DialogsData dialog, PlayerSavePos playerPos, TreesStorage Trees, BuildingStorage buildings, WaypointManager Waypoints, Statistic stats, LevelSystem lvlSys, DayCicle time, food Food, TreasureSaveStorage TreasureStorage, EntityStorage entity)
    {
        invendata = new InventoryData(inven);
        ItemPosMag = itempos;
        TempData = new TemperatureData(temp);
        questAnddialog = new QuestAndDialogData(quests.Quests.ToArray(), dialog.dialogs.ToArray());
        PlayerPos = playerPos.SavePosition();
        TreeStorage = Trees;
        builds = buildings;
        WaypointIndex = Waypoints.WaypointIndex;
        statsData = new StatisticData(stats);
        lvlData = new LevelData(lvlSys);
        timedata = new TimeData(time);
        foodData = new FoodData(Food);
        treasureData = TreasureStorage;
        entityData = entity;
    }
   
}
