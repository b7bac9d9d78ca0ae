/*
 * Writes and reads game saves and graphics settings as BinaryFormatter files. Game data goes to a
 * fixed file under persistentDataPath unless the PlayerPrefs key "SaveName" is non-empty, in which
 * case that string is used as the full path. SaveGame builds a MainData from the passed scene
 * components and serializes it. LoadData returns the deserialized object, or null when no file
 * exists. Settings use their own fixed file and a SettingsData object built from and applied back
 * to a Quality level.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveScript
{
    public static void SaveGame(Inventory inven, ItemStorage itempos, Temperature temp, QuestsManager quest, DialogsData dialogs, PlayerSavePos PlayerPos, TreesStorage Trees, BuildingStorage buildings, WaypointManager Waypoints, Statistic stats, LevelSystem lvlSys, DayCicle time, food Food, TreasureSaveStorage treasureStorage, EntityStorage entityStorage)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string SaveName = "";
        if (PlayerPrefs.HasKey("SaveName"))
        {
            SaveName = PlayerPrefs.GetString("SaveName");
        }
        
        if (!Directory.Exists(Application.persistentDataPath + "/save"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/save");
        }
        
        string path = Application.persistentDataPath + "/save/Save.save";
        if (SaveName != "")
        {
            // The stored name replaces the whole path; it is not joined to persistentDataPath.
            path = SaveName;
        }

        // FileMode.Create truncates an existing file, so each save fully replaces the previous
        // one.
        FileStream stream = new FileStream(path, FileMode.Create);

        MainData data = new MainData(itempos, inven, temp, quest, dialogs, PlayerPos, Trees, buildings, Waypoints, stats, lvlSys, time, Food, treasureStorage, entityStorage);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    public static MainData LoadData()
    {

        string SaveName = "";
        if (PlayerPrefs.HasKey("SaveName"))
        {
            SaveName = PlayerPrefs.GetString("SaveName");
        }
        string path = Application.persistentDataPath + "/save/Save.save";
        if (SaveName != "")
        {
            path = SaveName;
        }

        // A missing file is logged and reported as null, so callers must handle a null result.
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = new FileStream(path, FileMode.Open);
            var data = formatter.Deserialize(stream) as MainData;
            stream.Close();
            return data;
        }
        else
        {
            Debug.Log("Не удалось найти файл в " + path);
            return null;
        }
    }
    public static void DeleteSave()
    {
        // Here the key only has to exist, whereas saving and loading also require a non-empty
        // value.
        string path = Application.persistentDataPath + "/save/Save.save";
        if (PlayerPrefs.HasKey("SaveName"))
        {
            path = PlayerPrefs.GetString("SaveName");
        }
        // File.Delete does not throw when the file is already absent.
        File.Delete(path);
    }
    public static void SaveSettings(Quality quality)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // Settings always use this one file, independent of SaveName.
        string path = Application.persistentDataPath + "/QuaSettings.save";
        FileStream stream = new FileStream(path, FileMode.Create);

        SettingsData data = new SettingsData(quality);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    public static SettingsData LoadSettings()
    {
        string path = Application.persistentDataPath + "/QuaSettings.save";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = new FileStream(path, FileMode.Open);
            var data = formatter.Deserialize(stream) as SettingsData;
            stream.Close();
            return data;
        }
        return null;
    }
}
/// <summary>
/// Snapshot of the Quality level at index 6 plus the current quality selection, for the settings
/// file.
/// </summary>
[System.Serializable]
public class SettingsData
{
    public int ResolusionX;
    public int ResolusionY;
    public int MSAA;
    public float RenderScale;
    public int LightsPerObject;
    public int ShadowDistance;
    public int ShadowCascades;
    public int TreeDistance;
    public int Vsync;
    public int FullScreen;
    public float MouseSensitivity;
    public float MasterVolume;
    public bool Headbob;
    public int CurrQua;
    public bool PostProcces;
    public int MaxLodLevel;
    public float LodBias;
    public bool AmbientOcclusion;
    public SettingsData(Quality qua)
    {
        MSAA = qua.Levels[6].MSAASett;
        RenderScale = qua.Levels[6].RenderScaleSett;
        LightsPerObject = qua.Levels[6].LightsPerObject;
        ShadowDistance = qua.Levels[6].ShadowDistanceSett;
        ShadowCascades = qua.Levels[6].ShadowCascadesSett;
        TreeDistance = qua.Levels[6].TreeDistance;
        Vsync = qua.Levels[6].VsyncInt;
        CurrQua = qua.CurrentQuality;
        MouseSensitivity = qua.Levels[6].MouseSens;
        MasterVolume = qua.Levels[6].MasterVolume;
        Headbob = qua.Levels[6].HeadBob;
        ResolusionX = qua.Levels[6].ResolusionX;
        ResolusionY = qua.Levels[6].ResolusionY;
        FullScreen = qua.Levels[6].FullScreen;
        PostProcces = qua.Levels[6].EnablePostProcces;
        MaxLodLevel = qua.Levels[6].MaxLodLevel;
        LodBias = qua.Levels[6].lodBias;
        AmbientOcclusion = qua.Levels[6].AmbientOcclusion;
    }
    /// <summary>
    /// Writes each stored value back to level 6 through its Change methods. For a few settings the
    /// field is also assigned directly. Returns the same Quality instance it was given.
    /// </summary>
    public Quality LoadQua(Quality quality)
    {
        quality.Levels[6].Resolusion(ResolusionX, ResolusionY);
        quality.Levels[6].MSAA(MSAA);
        quality.Levels[6].RenderScale(RenderScale);
        quality.Levels[6].LightsPerObjectLimit(LightsPerObject);
        quality.Levels[6].ShadowDistance(ShadowDistance);
        quality.Levels[6].ShadowCascades(ShadowCascades);
        quality.Levels[6].ChangeTreeDistance(TreeDistance);
        quality.Levels[6].ChangeMouseSens(MouseSensitivity);
        quality.Levels[6].ChangeMasterVolume(MasterVolume);
        quality.Levels[6].MaxLodLevel = MaxLodLevel;
        quality.Levels[6].ChangeLodLevel(MaxLodLevel);
        quality.Levels[6].ChangeLodBias(LodBias);
        quality.Levels[6].ChangeAmbientOcclusion(AmbientOcclusion);
        // Only 0 and 1 are acted on; any other stored value leaves Vsync unchanged. FullScreen
        // below follows the same rule.
        if (Vsync == 0)
        {
            quality.Levels[6].Vsync(false);
        }
        if (Vsync == 1)
        {
            quality.Levels[6].Vsync(true);
        }
        if (FullScreen == 0)
        {
            quality.Levels[6].FullScreen = 0;
            quality.Levels[6].ChangeFullScreen(false);
        }
        else if (FullScreen == 1)
        {
            quality.Levels[6].FullScreen = 1;
            quality.Levels[6].ChangeFullScreen(true);
        }
        quality.Levels[6].HeadBob = Headbob;
        quality.Levels[6].ChangeHeadBob(Headbob);
        quality.Levels[6].EnablePostProcces = PostProcces;
        quality.Levels[6].ChangePostProcces(PostProcces);
        // The current quality index is restored last, after every level-6 setting is in place.
        quality.CurrentQuality = CurrQua;
        quality.ChangeSavedQua(CurrQua);
        return quality;
    }
}
/// <summary>
/// Stores each perk's Active flag by index, so restoring needs the perks in the same order.
/// </summary>
[System.Serializable]
public class StatisticData
{
    public bool[] PerksActive;
    public StatisticData(Statistic stats)
    {
        PerksActive = new bool[stats.Perks.Length];
        for(int i = 0; i < PerksActive.Length; i++)
        {
            PerksActive[i] = stats.Perks[i].Active;
        }
    }

    /// <summary>
    /// Restores the flags, then calls CheckPerks so the stats react to the restored flags.
    /// </summary>
    public void LoadStats(Statistic stats)
    {
        for(int i = 0; i < PerksActive.Length; i++)
        {
            stats.Perks[i].Active = PerksActive[i];
        }
        stats.CheckPerks();
    }
}
/// <summary>
/// Copies the four progression values to and from LevelSystem unchanged.
/// </summary>
[System.Serializable]
public class LevelData
{
    public int Exp;
    public int Level;
    public float NeedExp;
    public int NonActivePoints;
    public LevelData(LevelSystem lvl)
    {
        Exp = lvl.Exp;
        Level = lvl.Level;
        NeedExp = lvl.NeedExp;
        NonActivePoints = lvl.NonActivePoints;
    }
    public void LoadData(LevelSystem lvl)
    {
        lvl.Exp = Exp;
        lvl.Level = Level;
        lvl.NonActivePoints = NonActivePoints;
        lvl.NeedExp = NeedExp;
    }
}

/// <summary>
/// Saves only the location temperature and hands it back through loadtemp.
/// </summary>
[System.Serializable]
public class TemperatureData
{
    public int Temperature;
    public TemperatureData(Temperature Temp)
    {
        Temperature = Temp.LocationTemp;
    }
    public int loadtemp()
    {
        return Temperature;
    }
}
/// <summary>
/// Saves only TimeOfDay. LoadTime returns it, and the caller assigns it back.
/// </summary>
[System.Serializable]
public class TimeData
{
    public float SavedTime;
    public TimeData(DayCicle time)
    {
        SavedTime = time.TimeOfDay;
    }
    public float LoadTime()
    {
        return SavedTime;
    }
}
