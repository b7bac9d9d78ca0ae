/*
 * Each test starts a Play session, drives it with command strings passed to Do (click, rclick,
 * key, hold, release, drag, select, type, enter, exit, goto, wait) or with console commands, and
 * then checks the result. Results are read back from Screen lines of the form "path: content",
 * from objects found by path, and from fields of components taken with One or Get. The static
 * helpers build sessions, fill the inventory by item id, and read the console log, the settings
 * panels and the save list. Several tests close one session and open a second on the same Data
 * folder, to show that saves and settings last across starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-4, 6-8, 16, 21 and 33 played through the example's scenes, then the rules they rest on.
public class HostTests
{
    /// <summary>
    /// These are path prefixes that take a slot number or a child name appended: Slots + "2" names
    /// Canvas/Inventory/Slots/Slot2, and Answer ends in a slash so that a child such as "Equip"
    /// follows directly.
    /// </summary>
    const string Slots = "Canvas/Inventory/Slots/Slot", Hotbar = "Canvas/Hotbar/Slots/Slot", Answer = "Canvas/AnswerPanel/";

    /// <summary>
    /// Starts a fresh session and a new game under the given save name; the tests that later load
    /// "Canvas/Saves/List/0" use the default name "test".
    /// </summary>
    static Play Game(string name = "test") { return new Play().NewGame(name); }

    /// <summary>
    /// Each command is typed into the console input and sent with the Enter button, one after
    /// another. The tests open the console with F12 first. The same session is returned so that Do
    /// and assertions can chain on it.
    /// </summary>
    static Play Command(Play play, params string[] commands)
    {
        foreach (string command in commands) play.Do("type Canvas/Console/Panel/Input " + command, "click Canvas/Console/Panel/Enter");
        return play;
    }

    /// <summary>
    /// Keeps only the screen lines of the cloned console lines, cuts the prefix, and strips quote
    /// characters from both ends. For example, Canvas/Console/Panel/Lines/Line(Clone): "No id"
    /// becomes No id. The lines come back in screen order.
    /// </summary>
    static List<string> ConsoleLines(Play play)
    {
        const string line = "Canvas/Console/Panel/Lines/Line(Clone): ";
        return play.Screen().Where(l => l.StartsWith(line)).Select(l => l.Substring(line.Length).Trim('"')).ToList();
    }

    /// <summary>
    /// Adds one item per id through the additem console command, in the order given, so repeated
    /// ids such as four Wood ids stack or fill slots just as repeated pickups would.
    /// </summary>
    static Play With(Play play, params int[] ids) { return play.Console(ids.Select(id => "additem " + id).ToArray()); }

    /// <summary>
    /// Returns every screen line under a panel with the panel prefix removed. This lets the
    /// main-menu panel and the pause-menu panel, which have different roots, be compared line for
    /// line.
    /// </summary>
    static List<string> SettingsShown(Play play, string panel)
    {
        return play.Screen().Where(l => l.StartsWith(panel)).Select(l => l.Substring(panel.Length)).ToList();
    }

    /// <summary>
    /// Scans the rows of the save list and compares the text of each row's first child with the
    /// name. It gives -1 when no row matches. The tests append the index to "Canvas/Saves/List/" to
    /// click or inspect that row.
    /// </summary>
    static int SaveIndex(Play play, string name)
    {
        Transform list = play.Find("Canvas/Saves/List").transform;
        for (int i = 0; i < list.childCount; i++)
            if (list.GetChild(i).GetChild(0).GetComponent<UnityEngine.UI.Text>().text == name) return i;
        return -1;
    }

    [Fact]
    public void NewGameLoadsTheGameSceneAndWritesTheNamedSave()
    {
        // A crosshair on screen and no main menu mark the game scene; the save file is named after
        // the game inside the session's data folder.
        using var play = Game("first");
        Assert.Contains("Canvas/Point: [crosshair]", play.Screen());
        Assert.Null(play.Find("Canvas/Main"));
        Assert.True(File.Exists(Path.Combine(play.Data, "save", "first.save")));
        Assert.DoesNotContain("Exception", play.Log);
    }

    [Fact]
    public void SavesListSelectsLoadsDeletesAndExits()
    {
        // Two games are made, "a" holding 7 gold and "b", and each is left through the pause
        // menu's main-menu button, so two rows appear.
        using var play = Game("a").Console("money 7").Do("key Escape", "click Canvas/Pause/Panel/Main/MainMenu");
        play.NewGame("b").Do("key Escape", "click Canvas/Pause/Panel/Main/MainMenu", "click Canvas/Main/Saves");
        Assert.Equal(2, play.Find("Canvas/Saves/List").transform.childCount);

        // With no row chosen, Delete opens no confirmation and Load leaves the main menu up.
        play.Do("click Canvas/Saves/Delete", "click Canvas/Saves/Load");
        Assert.False(play.Find("Canvas/DeleteSave").activeSelf);
        Assert.NotNull(play.Find("Canvas/Main"));

        // The index is looked up again on each use rather than kept, so the assertions do not
        // depend on the rows' order staying fixed.
        play.Do("click Canvas/Saves/List/" + SaveIndex(play, "b"));
        Assert.True(play.Find("Canvas/Saves/List/" + SaveIndex(play, "b") + "/Selected").activeSelf);
        Assert.False(play.Find("Canvas/Saves/List/" + SaveIndex(play, "a") + "/Selected").activeSelf);
        // Confirming with Yes removes both the file and its row, leaving only "a".
        play.Do("click Canvas/Saves/Delete", "click Canvas/DeleteSave/Yes");
        Assert.False(File.Exists(Path.Combine(play.Data, "save", "b.save")));
        Assert.Equal(1, play.Find("Canvas/Saves/List").transform.childCount);

        // The 7 gold set before leaving to the main menu comes back, which shows that leaving
        // saved the game.
        play.Do("click Canvas/Saves/List/" + SaveIndex(play, "a"), "click Canvas/Saves/Load", "wait 1");
        Assert.Equal("Canvas/Gold/Amount: \"7\"", play.Shown("Canvas/Gold/Amount"));

        play.Do("key Escape", "click Canvas/Pause/Panel/Main/MainMenu", "click Canvas/Main/Exit");
        Assert.True(play.Host.Quit);
    }

    [Fact]
    public void PauseMenuStopsTimeAndMainMenuSavesTheGame()
    {
        using var play = Game();
        DayCicle day = play.One<DayCicle>();
        // While paused, two seconds of waiting leave the day clock exactly where it was, and the
        // time scale stays at 0.
        play.Do("key Escape");
        float time = day.TimeOfDay;
        play.Do("wait 2");
        Assert.Equal(time, day.TimeOfDay);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(play.Shown("Canvas/Pause/Panel/Main/Continue"));

        // A second Escape closes the pause menu and the clock moves again.
        play.Do("key Escape", "wait 2");
        Assert.Null(play.Shown("Canvas/Pause/Panel/Main/Continue"));
        Assert.True(day.TimeOfDay > time);

        // The Continue button also unpauses: the time scale goes back to 1. Gold set afterwards is
        // only kept because the main-menu button saves again.
        play.Console("money 30").Do("key Escape", "click Canvas/Pause/Panel/Main/Continue");
        Assert.Equal(1, Time.timeScale);
        play.Do("key Escape", "click Canvas/Pause/Panel/Main/MainMenu", "click Canvas/Main/Saves", "click Canvas/Saves/List/0", "click Canvas/Saves/Load", "wait 1");
        Assert.Equal("Canvas/Gold/Amount: \"30\"", play.Shown("Canvas/Gold/Amount"));
    }

    [Fact]
    public void PauseExitSavesTheGameAndTheSettings()
    {
        // The first session is disposed before the second is opened on the same data path, so the
        // second starts from what the first wrote when it exited.
        string data;
        using (var play = Game().Console("money 12"))
        {
            data = play.Data;
            play.Do("key Escape", "click Canvas/Pause/Panel/Main/Settings",
                "select Canvas/Pause/Panel/Settings/Lights 3", "click Canvas/Pause/Panel/Settings/Back", "click Canvas/Pause/Panel/Main/Exit");
            Assert.True(play.Host.Quit);
        }
        using var again = new Play(data);
        again.Do("wait 1", "click Canvas/Main/Settings");
        // Option 3 of the Lights dropdown, chosen in the pause menu, shows as 8 after a restart,
        // which shows the setting was saved on exit from the pause menu.
        Assert.Equal("Canvas/Settings/Lights/Label: \"8\"", again.Shown("Canvas/Settings/Lights/Label"));
        again.Do("click Canvas/Settings/Back", "click Canvas/Main/Saves", "click Canvas/Saves/List/0", "click Canvas/Saves/Load", "wait 1");
        Assert.Equal("Canvas/Gold/Amount: \"12\"", again.Shown("Canvas/Gold/Amount"));
    }

    [Fact]
    public void QualityPresetComesBackOnTheNextStart()
    {
        string data;
        List<string> shown;
        using (var play = new Play())
        {
            data = play.Data;
            // Picking preset 0 also changes dependent controls: the render scale label becomes
            // 0.5. The whole panel is captured to compare after the restart.
            play.Do("click Canvas/Main/Settings", "select Canvas/Settings/Quality 0");
            shown = SettingsShown(play, "Canvas/Settings/");
            play.Do("click Canvas/Main/Exit");
        }
        Assert.Contains("Quality/Label: \"Very Low\"", shown);
        Assert.Contains("RenderScale/Label: \"0.5\"", shown);
        using var again = new Play(data);
        again.Do("wait 1", "click Canvas/Main/Settings");
        // The panel must match line for line, including every control the preset changed, not only
        // the preset label.
        Assert.Equal(shown, SettingsShown(again, "Canvas/Settings/"));
    }

    [Fact]
    public void EveryCustomSettingIsSavedAndComesBackOnTheNextStart()
    {
        string data;
        List<string> defaults, shown;
        using (var play = new Play())
        {
            data = play.Data;
            play.Do("click Canvas/Main/Settings");
            defaults = SettingsShown(play, "Canvas/Settings/");
            // Every custom control is changed: dropdowns by option index, sliders by value, and
            // toggles flipped by a click.
            play.Do("select Canvas/Settings/MSAA 3", "select Canvas/Settings/RenderScale 3", "select Canvas/Settings/Lights 0",
                "select Canvas/Settings/ShadowDistance 3", "select Canvas/Settings/ShadowCascades 0", "select Canvas/Settings/TreeDistance 3",
                "select Canvas/Settings/Resolution 4", "select Canvas/Settings/LodBias 0", "click Canvas/Settings/Vsync",
                "click Canvas/Settings/FullScreen", "click Canvas/Settings/HeadBob", "click Canvas/Settings/PostProcess",
                "click Canvas/Settings/AmbientOcclusion", "select Canvas/Settings/MouseSensitivity 5", "select Canvas/Settings/Volume 0.5",
                "select Canvas/Settings/LodLevel 2");
            shown = SettingsShown(play, "Canvas/Settings/");
            play.Do("click Canvas/Main/Exit");
        }
        // Except removes the default lines and any duplicates while keeping the order of shown, so
        // this lists exactly the lines that changed, in screen order. Quality turns to Custom
        // because individual settings were touched.
        Assert.Equal(new[] { "Quality/Label: \"Custom\"", "MSAA/Label: \"8x\"", "RenderScale/Label: \"1.5\"", "Lights/Label: \"2\"",
            "ShadowDistance/Label: \"150\"", "ShadowCascades/Label: \"0\"", "TreeDistance/Label: \"200\"", "Resolution/Label: \"1280x720\"",
            "LodBias/Label: \"0.4\"", "AmbientOcclusion/Checkmark: [checkmark]", "MouseSensitivity: 5/10", "Volume: 0.5/1", "LodLevel: 2/3",
            "SensitivityValue: \"5.0\"", "VolumeValue: \"0.5\"", "LodLevelValue: \"2\"" }, shown.Except(defaults));
        // These four toggles were on by default and clicked off, so their checkmark line exists
        // only in the defaults; AmbientOcclusion went the other way and shows up in the list
        // above.
        foreach (string off in new[] { "Vsync", "FullScreen", "HeadBob", "PostProcess" })
            Assert.Contains(off + "/Checkmark: [checkmark]", defaults.Except(shown));

        using var again = new Play(data);
        again.Do("wait 1", "click Canvas/Main/Settings");
        Assert.Equal(shown, SettingsShown(again, "Canvas/Settings/"));
        // After the restart the settings act on the game, not only on the labels: the screen width
        // follows the 1280x720 resolution, the pause panel in a new game matches, and the tree
        // distance of 200 and the sensitivity of 5 reach SeeDistance and the first-person
        // controller.
        Assert.Equal(1280, Screen.width);
        again.NewGame().Do("key Escape", "click Canvas/Pause/Panel/Main/Settings");
        Assert.Equal(shown, SettingsShown(again, "Canvas/Pause/Panel/Settings/"));
        Assert.Equal(200, again.One<SeeDistance>().seeDistance);
        Assert.Equal(5, again.One<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_MouseLook.XSensitivity);
    }

    [Fact]
    public void PickingUpStacksLikeItemsAndShowsCountsAndDurability()
    {
        using var play = Game();
        // Each pickup is a goto to the object followed by E.
        play.Do("goto World/Items/Wood(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E",
            "goto World/Items/Axe(Clone)", "key E", "goto World/Items/Axe(Clone)", "key E", "goto World/Rocks/Rock", "key E");
        // The hotbar lines are compared as a whole sequence, so an extra or missing line anywhere
        // fails the test. Stones stack into one slot with a count of 2, while the two axes take a
        // slot each, with full durability.
        Assert.Equal(new[] { "1/Icon: [wood]", "1/Icon/Count: \"3\"", "2/Icon: [stone]", "2/Icon/Count: \"2\"",
            "3/Icon: [axe]", "3/Durability: 50/50", "4/Icon: [axe]", "4/Durability: 50/50" },
            play.Screen().Where(l => l.StartsWith(Hotbar)).Select(l => l.Substring(Hotbar.Length)));
        // Picked-up items must be gone from the World/Items folder.
        Assert.DoesNotContain(play.Find("World/Items").transform.Cast<Transform>(), t => t.name == "Wood(Clone)" || t.name == "Stone(Clone)" || t.name == "Axe(Clone)");
        play.Do("key Tab");
        Assert.Equal("Canvas/Inventory/Slots/Slot2/Icon/Count: \"2\"", play.Shown(Slots + "2/Icon/Count"));
        Assert.Equal("Canvas/Inventory/Slots/Slot4/Durability: 50/50", play.Shown(Slots + "4/Durability"));
    }

    [Fact]
    public void InventoryOpensClosesAndSelectsSlotsByKeyAndClick()
    {
        // Wood and Stone land in slots 1 and 2, and Alpha2 picks slot 2 before the inventory
        // opens.
        using var play = With(Game(), GameScene.Wood, GameScene.Stone);
        play.Do("key Alpha2", "key Tab");
        Assert.True(play.Find("Canvas/Inventory").activeSelf);
        // The crosshair and the hotbar icons are hidden while the inventory is open, and slot 2 is
        // both selected and equipped.
        Assert.Null(play.Shown("Canvas/Point"));
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
        Assert.NotNull(play.Shown(Slots + "2/Selected"));
        Assert.NotNull(play.Shown(Slots + "2/Equipped"));

        // A click moves the selection mark without moving the equip mark.
        play.Do("click " + Slots + "1");
        Assert.NotNull(play.Shown(Slots + "1/Selected"));
        Assert.Null(play.Shown(Slots + "2/Selected"));

        // Alpha5 chooses a slot with no item in it, which unequips slot 2. No item in the
        // inventory list keeps Equiped set.
        play.Do("key Tab", "key Alpha5", "key Tab");
        Assert.Null(play.Shown(Slots + "2/Equipped"));
        Assert.DoesNotContain(play.One<Inventory>().item, i => i.Equiped);

        // Closing the inventory brings back the crosshair.
        play.Do("key Tab");
        Assert.Equal("Canvas/Point: [crosshair]", play.Shown("Canvas/Point"));
        Assert.False(play.Find("Canvas/Inventory").activeSelf);
    }

    [Fact]
    public void AnswerPanelEquipsAndUnequipsFiringTheItemEvents()
    {
        // The axe lying in the world: its copy fires the catalogue axe's events, which show it in hand.
        using var play = Game().Do("goto World/Items/Axe(Clone)", "key E");
        // The listeners are added to the inventory's first item after pickup, so the asserted
        // order shows that equip fired the left event and unequip fired the right event, once
        // each.
        Item axe = play.One<Inventory>().item[0];
        var fired = new List<string>();
        axe.LeftEvent.AddListener(() => fired.Add("left"));
        axe.RightEvent.AddListener(() => fired.Add("right"));

        play.Do("key Tab", "rclick " + Slots + "1");
        Assert.Equal("Canvas/AnswerPanel/Equip/EquipText: \"EQUIP\"", play.Shown(Answer + "Equip/EquipText"));
        play.Do("click " + Answer + "Equip");
        Assert.NotNull(play.Shown(Slots + "1/Equipped"));
        Assert.Null(play.Shown(Answer + "Equip"));
        Assert.True(play.Find("Hands/Holder/Axe").activeSelf);

        play.Do("rclick " + Slots + "1");
        Assert.Equal("Canvas/AnswerPanel/Equip/EquipText: \"UNEQUIP\"", play.Shown(Answer + "Equip/EquipText"));
        play.Do("click " + Answer + "Equip");
        Assert.Null(play.Shown(Slots + "1/Equipped"));
        Assert.False(play.Find("Hands/Holder/Axe").activeSelf);
        Assert.Equal(new[] { "left", "right" }, fired);

        // Right-clicking the empty slot 2 brings up no Equip button.
        play.Do("rclick " + Slots + "2");
        Assert.Null(play.Shown(Answer + "Equip"));
    }

    [Fact]
    public void DropPutsTheChosenNumberIntoTheWorld()
    {
        using var play = Game();
        // With LeftShift held, Drop opens the amount slider instead of dropping. It starts at 1 of
        // the 3 wood.
        play.Do("goto World/Items/Wood(Clone)", "key E", "key Tab", "rclick " + Slots + "1", "hold LeftShift", "click " + Answer + "Drop");
        Assert.Equal("Canvas/AnswerPanel/Amount/Value: \"1/3\"", play.Shown(Answer + "Amount/Value"));
        // Choosing 2 and dropping leaves one wood, whose count label is hidden, and puts one world
        // object in the scene holding all 2.
        play.Do("select " + Answer + "Amount/Slider 2", "release LeftShift", "click " + Answer + "Drop");
        Assert.Null(play.Shown(Slots + "1/Icon/Count"));
        Assert.Equal(2, play.Find("Wood(Clone)").GetComponent<Item>().countItem);

        // Dropping the last wood empties the slot and adds a second world object rather than
        // merging with the first, so two Wood(Clone) roots exist.
        play.Do("rclick " + Slots + "1", "click " + Answer + "Drop", "wait 0.2");
        Assert.Null(play.Shown(Slots + "1/Icon"));
        Assert.Equal(2, Engine.Roots.Count(r => r.name == "Wood(Clone)"));
    }

    [Fact]
    public void TooltipsShowTheHoveredSlotAndWhatThePlayerLooksAt()
    {
        // The sword sits in slot 1 and slot 2 is empty; "enter" and "exit" send the pointer hover
        // events.
        using var play = With(Game(), GameScene.Sword);
        play.Do("key Tab", "enter " + Slots + "1");
        const string tip = "Canvas/Tooltip/Panel/";
        // The tooltip lines are compared as a whole, label text included, and the first enchant
        // line must be red.
        Assert.Equal(new[] { "Icon: [sword]", "Name: \"Name:Sword\"", "Description: \"Description:A sharp blade\"",
            "Durability: \"Durability:60/60\"", "Enchant: \"Enchant level:0\"", "Enchant1: \"ATK:+3\"", "Enchant2: \"SPD:+0.2\"", "Enchant3: \"ATK:+8\"" },
            play.Screen().Where(l => l.StartsWith(tip)).Select(l => l.Substring(tip.Length)));
        Assert.Equal(Color.red, play.Get<UnityEngine.UI.Text>(tip + "Enchant1").color);
        // Hovering an empty slot hides the panel.
        play.Do("exit " + Slots + "1", "enter " + Slots + "2");
        Assert.False(play.Find("Canvas/Tooltip/Panel").activeSelf);

        // The inventory is closed before walking to the stone, and the short wait lets the world
        // tooltip update.
        play.Do("key Tab", "goto World/Items/Stone(Clone)", "wait 0.2");
        Assert.Equal("Canvas/WorldTooltip/Item/Name: \"Stone\"", play.Shown("Canvas/WorldTooltip/Item/Name"));
        Assert.Equal("Canvas/WorldTooltip/Item/Description: \"A hard stone\"", play.Shown("Canvas/WorldTooltip/Item/Description"));
        // Picking the stone up clears the world tooltip.
        play.Do("key E", "wait 0.2");
        Assert.Null(play.Shown("Canvas/WorldTooltip/Item/Name"));

        // The trader shows under the Use part of the world tooltip rather than the Item part, and
        // E opens the shop.
        play.Do("goto World/Trade/Trader 2.5", "wait 0.2");
        Assert.Equal("Canvas/WorldTooltip/Use/Name: \"Trader\"", play.Shown("Canvas/WorldTooltip/Use/Name"));
        play.Do("key E");
        Assert.True(play.Find("Canvas/Shop/Panel").activeSelf);
    }

    [Fact]
    public void GoldCounterShowsTheSumAndAPopupThatFades()
    {
        using var play = Game().Console("money 50");
        // The popup text puts the amount before the plus sign ("50+ GOLD") and is yellow.
        Assert.Equal("Canvas/Gold/Amount: \"50\"", play.Shown("Canvas/Gold/Amount"));
        Assert.Equal("Canvas/Gold/Popups/GoldPlus(Clone): \"50+ GOLD\"", play.Shown("Canvas/Gold/Popups/GoldPlus(Clone)"));
        Assert.Equal(Color.yellow, play.Get<UnityEngine.UI.Text>("Canvas/Gold/Popups/GoldPlus(Clone)").color);
        // After 4.5 seconds the popup is gone; the inventory's own gold label shows the same sum.
        play.Do("wait 4.5", "key Tab");
        Assert.Null(play.Shown("Canvas/Gold/Popups/GoldPlus(Clone)"));
        Assert.Equal("Canvas/Inventory/Gold: \"50\"", play.Shown("Canvas/Inventory/Gold"));
    }

    [Fact]
    public void ConsoleCommandsChangeTheGame()
    {
        using var play = Game();
        DayCicle day = play.One<DayCicle>();
        play.Do("key F12");
        Assert.NotNull(play.Shown("Canvas/Console/Panel/Enter"));
        // The first console line is the help text; the later checks skip it.
        Command(play, "help");
        Assert.StartsWith("additem ID - add an item", ConsoleLines(play)[0]);

        Command(play, "weather rain");
        // Rain turns on both the rain object and the day cycle's IsRain. Cloudy and sun are each
        // checked after a one-second wait, by their fog density and the rain object.
        Assert.True(play.Find("World/Rain").activeSelf && day.IsRain);
        Command(play, "weather cloudy").Do("wait 1");
        Assert.False(play.Find("World/Rain").activeSelf);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        Command(play, "weather sun").Do("wait 1");
        Assert.Equal(0.006f, RenderSettings.fogDensity);

        // Each named time sets TimeOfDay, which is checked to two decimal places.
        foreach (var (name, time) in new[] { ("morning", 0.05f), ("day", 0.2f), ("sunset", 0.45f), ("night", 0.6f) })
        {
            Command(play, "time " + name);
            Assert.Equal(time, day.TimeOfDay, 2);
        }

        // Item id 4 lands in the first slot as a Sword. The spawned Boar stands exactly 5 units
        // along +z from the player. Money adds 5 to an empty purse.
        Command(play, "additem 4", "spawn 2", "money 5");
        Assert.Equal(GameScene.Sword, play.One<Inventory>().item[0].id);
        Vector3 player = play.Find("Player").transform.position;
        Assert.Equal(player + new Vector3(0, 0, 5), play.Find("Boar(Clone)").transform.position);
        Assert.Equal(5, play.One<Inventory>().money);
        // Each command echoes one line, with the casing it writes, for example "Weather - Sun".
        Assert.Equal(new[] { "Weather - rain", "Weather - cloudy", "Weather - Sun", "Time - morning", "Time - day", "Time - sunset", "Time - night",
            "Added item - Sword", "Spawned - Boar", "Money add:5" }, ConsoleLines(play).Skip(1));

        // F12 toggles, so a second press hides the console panel.
        play.Do("key F12");
        Assert.False(play.Find("Canvas/Console/Panel").activeSelf);
    }

    [Fact]
    public void ConsoleAnswersWrongInputAndKeepsToItsPanel()
    {
        using var play = Game();
        play.Do("key F12");
        // Eight commands yield seven lines, so one of them writes nothing. The empty command is
        // sent as well.
        Command(play, "additem 0", "additem 22", "additem", "time noon", "weather snow", "spawn 6", "fly", "");
        Assert.Equal(new[] { "No id", "No id", "Non command", "No index", "No index", "No id", "Non command" }, ConsoleLines(play));
        // No wrong additem may add anything: every slot keeps id 0.
        Assert.All(play.One<Inventory>().item, i => Assert.Equal(0, i.id));

        // While the console is open, Tab does not open the inventory.
        play.Do("key Tab");
        Assert.False(play.Find("Canvas/Inventory").activeSelf);
        // After the console is closed and Tab opens the inventory, F12 no longer brings the
        // console up.
        play.Do("key F12", "key Tab", "key F12");
        Assert.False(play.Find("Canvas/Console/Panel").activeSelf);
    }

    [Fact]
    public void HudShowsFpsCrosshairUsePromptAndCullsFarProps()
    {
        using var play = Game();
        play.Do("wait 1.5");
        // After 1.5 seconds the FPS label reads 30.0 and the far rock is culled while the near
        // rock is active.
        Assert.Equal("Canvas/FPS/Text: \"30.0 FPS\"", play.Shown("Canvas/FPS/Text"));
        Assert.Equal("Canvas/Point: [crosshair]", play.Shown("Canvas/Point"));
        Assert.False(play.Find("World/Rocks/FarRock").activeSelf);
        Assert.True(play.Find("World/Rocks/Rock").activeSelf);

        // F with no usable object in front opens nothing; standing at the trader shows its name in
        // the use prompt, and then F opens the shop.
        play.Do("key F");
        Assert.False(play.Find("Canvas/Shop/Panel").activeSelf);
        play.Do("goto World/Trade/Trader 0.5", "wait 0.2");
        Assert.Equal("Canvas/UsePrompt/Name: \"Trader\"", play.Shown("Canvas/UsePrompt/Name"));
        play.Do("key F");
        Assert.True(play.Find("Canvas/Shop/Panel").activeSelf);
        // After moving to the far rock and waiting 3.5 seconds, the prompt is gone and the culling
        // is reversed: the far rock is active and the near one is not.
        play.Do("key Escape", "goto World/Rocks/FarRock", "wait 3.5");
        Assert.Null(play.Shown("Canvas/UsePrompt/Name"));
        Assert.True(play.Find("World/Rocks/FarRock").activeSelf);
        Assert.False(play.Find("World/Rocks/Rock").activeSelf);
    }

    [Fact]
    public void DragMergesLikeStacksAndSwapsTheRest()
    {
        // The four woods stack in slot 1, the stone goes to slot 2 and each axe to its own slot, 3
        // and 4. items is the inventory's live list, so the later reads see every change.
        using var play = With(Game(), GameScene.Wood, GameScene.Wood, GameScene.Wood, GameScene.Wood, GameScene.Stone, GameScene.Axe, GameScene.Axe);
        List<Item> items = play.One<Inventory>().item;
        // Divide moves half of the stack into slot 18 (index 17). Dragging that back onto slot 1
        // merges it into a count of 4 and empties slot 18.
        play.Do("key Tab", "rclick " + Slots + "1", "click " + Answer + "Divide", "drag " + Slots + "18 " + Slots + "1");
        Assert.Equal("Canvas/Inventory/Slots/Slot1/Icon/Count: \"4\"", play.Shown(Slots + "1/Icon/Count"));
        Assert.Equal(0, items[17].id);

        // Wood onto stone swaps the two slots, so the stone comes first.
        play.Do("drag " + Slots + "1 " + Slots + "2");
        Assert.Equal(new[] { GameScene.Stone, GameScene.Wood }, items.Take(2).Select(i => i.id));
        Assert.Null(play.Shown(Slots + "1/Icon/Count"));

        Item axe = items[2];
        // Two axes do not merge: Assert.Same shows that the very Item object moved from index 2 to
        // index 3, with the other axe taking its place.
        play.Do("drag " + Slots + "3 " + Slots + "4");
        Assert.Same(axe, items[3]);
        Assert.Equal(GameScene.Axe, items[2].id);

        // Dragging from the empty slot 5, and dragging a slot onto itself, leave every slot as it
        // was.
        play.Do("drag " + Slots + "5 " + Slots + "1", "drag " + Slots + "1 " + Slots + "1");
        Assert.Equal(new[] { GameScene.Stone, GameScene.Wood, GameScene.Axe, GameScene.Axe, 0 }, items.Take(5).Select(i => i.id));
        Assert.Equal(4, items[1].countItem);

        // An axe dropped on the wood swaps the two, so the durability line follows the axe to slot
        // 2, the count of 4 moves to slot 3, and slot 3 loses its durability line.
        play.Do("drag " + Slots + "3 " + Slots + "2");
        Assert.Equal("Canvas/Inventory/Slots/Slot2/Durability: 50/50", play.Shown(Slots + "2/Durability"));
        Assert.Equal("Canvas/Inventory/Slots/Slot3/Icon/Count: \"4\"", play.Shown(Slots + "3/Icon/Count"));
        Assert.Null(play.Shown(Slots + "3/Durability"));
    }

    [Fact]
    public void DivideHalvesASplitsTheChosenNumberAndLeavesASingleItem()
    {
        // Six wood stack in slot 1. A plain Divide splits 6 into 3 and 3, with the new part in
        // slot 18 (index 17).
        using var play = With(Game(), Enumerable.Repeat(GameScene.Wood, 6).ToArray());
        List<Item> items = play.One<Inventory>().item;
        play.Do("key Tab", "rclick " + Slots + "1", "click " + Answer + "Divide");
        Assert.Equal((3, 3), (items[0].countItem, items[17].countItem));

        // Shift opens the amount slider. Choosing all 3 moves the whole stack, so slot 1 empties
        // and the 3 land in slot 17 (index 16), because slot 18 is taken.
        play.Do("rclick " + Slots + "1", "hold LeftShift", "click " + Answer + "Divide", "select " + Answer + "Amount/Slider 3",
            "release LeftShift", "click " + Answer + "Divide");
        Assert.Equal(0, items[0].id);
        Assert.Equal(3, items[16].countItem);

        // Splitting 2 off slot 17 leaves 1 and sends 2 into slot 16 (index 15). Here the part
        // always goes to the highest-numbered free slot.
        play.Do("rclick " + Slots + "17", "hold LeftShift", "click " + Answer + "Divide", "select " + Answer + "Amount/Slider 2",
            "release LeftShift", "click " + Answer + "Divide");
        Assert.Equal((1, 2), (items[16].countItem, items[15].countItem));

        // A plain Divide on a single item leaves it whole, fills no new slot (index 14 stays
        // empty), and shows no slider.
        play.Do("rclick " + Slots + "17", "click " + Answer + "Divide");
        Assert.Equal(1, items[16].countItem);
        Assert.Equal(0, items[14].id);
        Assert.Null(play.Shown(Answer + "Amount/Slider"));

        // A full inventory keeps the stack whole; with the first slot the only free one, the part goes there.
        play.Do("key Tab").Console(Enumerable.Repeat("additem 3", 15).ToArray()).Do("key Tab", "rclick " + Slots + "16", "click " + Answer + "Divide");
        // The 15 new items take slots 1 to 15, and slots 16 to 18 were already in use, so the
        // stack of 2 stays whole.
        Assert.Equal(2, items[15].countItem);
        // Dropping slot 1 frees only that slot, so the split of 2 gives 1 in slot 16 and 1 wood in
        // slot 1.
        play.Do("rclick " + Slots + "1", "click " + Answer + "Drop", "rclick " + Slots + "16", "click " + Answer + "Divide");
        Assert.Equal((1, GameScene.Wood, 1), (items[15].countItem, items[0].id, items[0].countItem));
    }
}
