/*
 * Loads the graphics quality settings 0.2 seconds after start or on request, and saves them on
 * quit through SaveScript.
 */
using System.Collections;
using UnityEngine;
public class SaveQua : MonoBehaviour
{
    [SerializeField] private Quality quality;

    public void Save()
    {
        SaveScript.SaveSettings(quality);
    }
    private void Start()
    {
        StartCoroutine(LoadSettings());
        
    }
    public void loadSave()
    {
        StartCoroutine(LoadSettings());
    }
    private IEnumerator LoadSettings()
    {
        yield return new WaitForSeconds(0.2f);
        SettingsData data = SaveScript.LoadSettings();
        // Without saved settings, the current quality stays as it is.
        if (data == null)
        {
            yield break;
        }
        // The drop-downs are set both before and after LoadQua, so they end up showing the loaded
        // quality.
        quality.SetDropDowns(quality.CurrentQuality);
        data.LoadQua(quality);
        quality.SetDropDowns(quality.CurrentQuality);
    }
    void OnApplicationQuit()
    {
        Save();
    }


}
