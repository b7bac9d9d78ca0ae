/*
 * Builds the main menu scene in code. A Prefabs holder keeps the save-entry template, and a Canvas
 * holds the main, new-game, saves, delete-confirm and shared settings panels. A Menu object
 * carries StartMenu and SaveQua, which are given those references. Buttons are then wired: Switch
 * calls take two panel arguments, the first given on forward buttons and the second on Back, Yes
 * and No. StartMenu actions are added as persistent listeners.
 */
using UnityEditor.Events;
using UnityEngine;
using static Kit;

// Build index 0: the main menu as the editor laid it out.
public static class MenuScene
{
    public static void Build()
    {
        GameObject prefabs = Obj("Prefabs", null, false);
        GameObject save = Obj("Save", prefabs.transform);
        Text("Name", save.transform);
        Image("Selected", save.transform, "selected").gameObject.SetActive(false);

        GameObject canvas = Obj("Canvas");
        GameObject main = Obj("Main", canvas.transform);
        GameObject newGame = Obj("NewGame", canvas.transform, false);
        GameObject saves = Obj("Saves", canvas.transform, false);
        GameObject deleteSave = Obj("DeleteSave", canvas.transform, false);
        // The menu passes null as the post-process object. The Quality component that comes back
        // is handed to SaveQua under the field name "quality".
        GameObject settings = Settings.Build(canvas.transform, null, out Quality quality);

        GameObject menu = Obj("Menu");
        // StartMenu's references are filled before the buttons below take its methods as
        // listeners.
        StartMenu start = Add<StartMenu>(menu, s =>
        {
            s.NewSaveInput = Input("Name", newGame.transform);
            s.SavesParent = Obj("List", saves.transform).transform;
            s.SavePrefab = save;
            s.DeleteSavePanel = deleteSave;
        });
        Add<SaveQua>(menu, s => Set(s, "quality", quality));

        Switch("NewGame", main.transform, "NEW GAME", newGame, null);
        // LOAD GAME switches panels and also calls OpenSavesMenu through the onClick of the button
        // Switch returns.
        UnityEventTools.AddPersistentListener(Switch("Saves", main.transform, "LOAD GAME", saves, null).onClick, start.OpenSavesMenu);
        Switch("Settings", main.transform, "SETTINGS", settings, null);
        Button("Exit", main.transform, "EXIT", start.Exit);

        Button("Start", newGame.transform, "START", start.NewGameStart);
        Switch("Back", newGame.transform, "BACK", null, newGame);

        Button("Load", saves.transform, "LOAD", start.LoadGame);
        Button("Delete", saves.transform, "DELETE", start.OpenDeleteSave);
        Switch("Back", saves.transform, "BACK", null, saves);

        Text("Question", deleteSave.transform, "Delete the save?");
        // YES closes the confirm panel and also runs DeleteSave.
        UnityEventTools.AddPersistentListener(Switch("Yes", deleteSave.transform, "YES", null, deleteSave).onClick, start.DeleteSave);
        Switch("No", deleteSave.transform, "NO", null, deleteSave);

        Switch("Back", settings.transform, "BACK", null, settings);
    }
}
