/*
 * Main-menu save management. Saves live at persistentDataPath/save/<name>.save. OpenSavesMenu
 * rebuilds one clickable entry per file, and clicking an entry calls SelectSave. SelectSave
 * highlights that entry and stores its full path both in SelectedFileName and under the
 * PlayerPrefs key SaveName. An empty SelectedFileName means nothing is selected; delete and load
 * do nothing until a save is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;

public class StartMenu : MonoBehaviour
{
    [SerializeField]
    string SelectedFileName;
    public InputField NewSaveInput;
    public Transform SavesParent;
    public GameObject SavePrefab;
    public GameObject DeleteSavePanel;
    public void NewGameStart()
    {

        // The input "world1" becomes <persistentDataPath>/save/world1.save.
        PlayerPrefs.SetString("SaveName", Application.persistentDataPath + "/save/" + NewSaveInput.text + ".save");
        menu.LoadScene((int)Scenes.Scene1);
    }
    public void OpenSavesMenu()
    {
        // Destroy takes effect at the end of the frame, so the old entries still count as children
        // during this call.
        for (int i = 0; i < SavesParent.childCount; i++)
        {
            Destroy(SavesParent.GetChild(i).gameObject);
        }
        // The save folder must exist, or Directory.GetFiles throws.
        string[] FileNames = Directory.GetFiles(Application.persistentDataPath + "/save");
        string DICpath = Application.persistentDataPath + "/save";
        for (int i = 0; i < FileNames.Length; i++)
        {
            GameObject GO = Instantiate(SavePrefab, SavesParent);
            // Strips the folder and its separator, then the last 5 characters:
            // ".../save/world1.save" becomes "world1.save", then "world1".
            string FileName = FileNames[i].Remove(0, DICpath.Length + 1);
            GO.transform.GetChild(0).GetComponent<Text>().text = FileName.Remove(FileName.Length-5,5);
            // A per-iteration copy, so each listener captures its own index instead of the loop
            // variable.
            int index = i;
            EventTrigger trigger = GO.AddComponent<EventTrigger>();
            EventTrigger.Entry entry1 = new EventTrigger.Entry();	
            entry1.eventID = EventTriggerType.PointerDown;
            entry1.callback.AddListener((data) => { SelectSave(FileNames[index], index); });
            trigger.triggers.Add(entry1);

        }
    }
    /// <summary>
    /// Child 1 of each entry is its selection marker; only the entry at index i shows it.
    /// </summary>
    public void SelectSave(string SaveName, int i)
    {
        for (int u = 0; u < SavesParent.childCount; u++)
        {
            if (u != i)
            {
                SavesParent.GetChild(u).GetChild(1).gameObject.SetActive(false);
            }
            else if (u == i)
            {
                SavesParent.GetChild(u).GetChild(1).gameObject.SetActive(true);
            }
        }
        SelectedFileName = SaveName;
        PlayerPrefs.SetString("SaveName", SaveName);
    }
    public void OpenDeleteSave()
    {
        if (SelectedFileName != "")
        {
            DeleteSavePanel.SetActive(true);
        }
    }

    public void DeleteSave()
    {
        if (SelectedFileName != "")
        {
            if (File.Exists(SelectedFileName))
            {
                File.Delete(SelectedFileName);
            }
            // Rebuilds the list, then clears the selection, which no longer points at a file.
            OpenSavesMenu();
            SelectedFileName = "";
        }
    }

    public void LoadGame()
    {
        if (SelectedFileName != "")
        {
            // Saves through SaveQua before storing the chosen path and loading Scene1.
            FindObjectOfType<SaveQua>().Save();
            PlayerPrefs.SetString("SaveName", SelectedFileName);
            menu.LoadScene((int)Scenes.Scene1);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
}
