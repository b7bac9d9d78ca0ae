/*
 * Tests that the game state survives a quit and a later start on the same data folder. Each test
 * drives a game through Play with the same commands a player types, quits, then starts a new Play
 * on that folder with Reload and compares what it finds. Kept flattens the HUD, the inventory
 * panel and the saved world objects into lines, so one list equality covers them all. Loading
 * twice in a row checks that a loaded game also saves and loads unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 5: all that MainData holds comes back when the game is saved on quit and loaded from the saves list on the next start.
public class SaveTests
{
    /// <summary>
    /// Path prefixes of HUD lines that Kept keeps; a screen line is kept when it starts with any of
    /// them.
    /// </summary>
    static readonly string[] Hud = { "Canvas/Inventory/", "Canvas/Gold/Amount", "Canvas/Health/", "Canvas/Buffs/", "Canvas/Level/Exp", "Canvas/Level/Level", "Canvas/Waypoint/" };

    // The next start of the program on the same data folder, with the first save of the list loaded.
    static Play Reload(string data)
    {
        // Index 0 of the saves list is used, so the folder should hold just the one save the test
        // made; "wait 1" gives the load time to finish.
        return new Play(data).Do("click Canvas/Main/Saves", "click Canvas/Saves/List/0", "click Canvas/Saves/Load", "wait 1");
    }

    /// <summary>
    /// Depth-first search that excludes the parent itself: each child is yielded before its own
    /// descendants, so the order follows the hierarchy.
    /// </summary>
    static IEnumerable<T> Under<T>(Transform parent) where T : Component
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            T found = parent.GetChild(i).GetComponent<T>();
            if (found != null) yield return found;
            foreach (T below in Under<T>(parent.GetChild(i))) yield return below;
        }
    }

    static string Items(IEnumerable<Item> items)
    {
        // Slots with id 0 show as "-"; any other item shows as id x count : durability/max : spell
        // level, plus E when it is always-equipped and equipped, so "4x1:59/60:0" is one item 4 at
        // 59 of 60 durability with no spell.
        return string.Join(" ", items.Select(i => i.id == 0 ? "-" : $"{i.id}x{i.countItem}:{i.itemDmg.Damage}/{i.itemDmg.MaxDamage}:{i.spells.SpellLevel}" + (i.AlwaysEquip && i.Equiped ? "E" : "")));
    }

    // What the HUD and the inventory panel show, and the state of the world that the save keeps.
    static List<string> Kept(Play play)
    {
        // The first Tab opens the inventory so its lines appear in Screen, and the second closes
        // it so later commands run with the panel shut.
        play.Do("key Tab");
        // Lines containing Selected, Equipped or Defence are left out of the comparison; the first
        // test checks the Defence line on its own after loading.
        List<string> kept = play.Screen().Where(l => Hud.Any(l.StartsWith) && !l.Contains("/Selected") && !l.Contains("/Equipped") && !l.Contains("/Defence")).ToList();
        play.Do("key Tab");
        Inventory inventory = play.One<Inventory>();
        kept.Add("inventory " + Items(inventory.item));
        // Items lying in the world are the root objects that carry ItemPos, each recorded with its
        // position.
        kept.AddRange(Engine.Roots.Where(r => r.GetComponent<ItemPos>() != null).Select(r => "item " + Items(new[] { r.GetComponent<Item>() }) + " " + r.transform.position));
        kept.Add("player " + play.Find("Player").transform.position + " " + play.One<Temperature>().LocationTemp);
        kept.AddRange(play.One<QuestsManager>().Quests.Select(q => $"quest {q.QuestName} {q.Actived} {q.WaypointIndex} "
            + string.Join(",", q.QuestsItem.Select(n => n.IdNeed + "x" + n.CountNeed + "|" + string.Join("|", n.AnotherIdNeed)))));
        WaypointManager waypoints = play.One<WaypointManager>();
        kept.Add("waypoint " + waypoints.waypoints[waypoints.WaypointIndex].name);
        // Only the first following message of each dialog is compared.
        kept.AddRange(play.One<DialogsData>().dialogs.Select(d => d.Name + ": " + string.Join("|", d.Answers) + " > " + d.NextDialog[0].Message));
        kept.AddRange(Under<Tree>(play.Find("World/Trees").transform).Select(t => "tree " + t.name + " " + t.transform.position));
        foreach (building b in Under<building>(play.Find("World/Buildings").transform))
        {
            Plant plant = b.GetComponent<Plant>();
            // Every building gives its name, position and IsBuild. A plant adds growth time, water
            // level and the child count of its second child; a bed adds IsMain and whether
            // BedManager's main spawn is its second child; a chest adds the contents of its second
            // child.
            kept.Add($"building {b.name} {b.transform.position} {b.IsBuild} " + (plant ? $"{plant.GrowthTime} {plant.WaterLevel} {b.transform.GetChild(1).childCount}" : "")
                + (b.tag == "Bed" ? b.transform.GetChild(2).GetComponent<bed>().IsMain + " " + (play.One<BedManager>().mainSpawn == b.transform.GetChild(1)) : "")
                + (b.tag == "Chest" ? Items(b.transform.GetChild(1).GetComponent<Create>().items) : ""));
        }
        Treasure treasure = play.Find("World/Treasures/Ruins/Treasure/Storage").GetComponent<Treasure>();
        kept.Add($"treasure {treasure.Open} {treasure.Filled} " + Items(treasure.GetComponent<Create>().items));
        Statistic stats = play.One<Statistic>();
        LevelSystem level = play.One<LevelSystem>();
        // Perk states are joined in list order, so any change in order or in a single flag shows
        // up.
        kept.Add($"perks {string.Join(",", stats.Perks.Select(p => p.Active))} {stats.AttackBuff} points {level.NonActivePoints} need {level.NeedExp}");
        food food = play.One<food>();
        kept.Add($"food {food.Food1} {food.Health} " + string.Join(",", food.CurrBuffs.Select(b => b.buffType + ":" + b.Value + "/" + b.useTime)));
        kept.AddRange(Under<TamedAnimal>(play.Find("World/Entities").transform).Select(t => "tamed " + t.EntityID + " " + t.transform.position));
        return kept;
    }

    /// <summary>
    /// Builds up as much saved state as it can through normal play and console commands, then
    /// checks that all of it returns.
    /// </summary>
    [Fact]
    public void EverythingTheGameSavesOnQuitComesBackWhenTheSaveIsLoadedOnTheNextStart()
    {
        string data;
        List<string> before;
        float time;
        using (var play = new Play().NewGame("kept"))
        {
            data = play.Data;
            // The first start wrote the save at once and loaded it: the forest's saved trees now stand under New.
            Assert.True(File.Exists(Path.Combine(data, "save", "kept.save")));
            // The expected order is the depth-first order of Under.
            Assert.Equal(new[] { "OldOak", "Oak(Clone)", "Pine(Clone)" }, Under<Tree>(play.Find("World/Trees").transform).Select(t => t.name));

            play.Talk("Smith", 0, 0).Do("goto World/Items/Wood(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E",
                "key J", "click Canvas/Quests/Journal/List/0", "click Canvas/Quests/Details/Complete",
                "key P", "click Canvas/Perks/Panel/List/Strength", "click Canvas/Perks/Panel/Activate", "key P");
            play.Talk("Hunter", 0, 0);
            // Console commands provide the gold and items the later steps use.
            play.Console("money 500", "additem 3", "additem 8", "additem 2", "additem 2", "additem 2", "additem 2", "additem 12", "additem 13", "additem 15", "additem 18", "additem 11", "additem 4");
            play.Do("key Tab", "rclick Canvas/Inventory/Slots/Slot2", "click Canvas/AnswerPanel/Equip", "key Tab",
                "goto World/Trade/Altar", "key F", "wait 0.1", "drag Canvas/Enchant/Panel/Inventory/Slot1 Canvas/Enchant/Panel/Cell",
                "click Canvas/Enchant/Panel/Enchant", "drag Canvas/Enchant/Panel/Cell Canvas/Enchant/Panel/Inventory/Slot1", "click Canvas/Enchant/Panel/Close");
            // Each Place shifts the piece three times in a different direction so that the three
            // buildings stand apart.
            play.Place("Alpha4", "DownArrow");
            play.Place("Alpha5", null);
            play.Place("Alpha6", "UpArrow");
            play.Do("goto World/Buildings/SeedBed(Clone) 2", "wait 0.5", "key Alpha7", "key Mouse0", "key Mouse0",
                "goto World/Buildings/Chest(Clone)", "wait 0.2", "key E", "wait 0.1", "drag Canvas/Chest/Panel/Inventory/Slot3 Canvas/Chest/Panel/Cells/1", "key Escape",
                "key Alpha1", "goto World/Trees/New/Oak(Clone)/Trunk", "key Mouse0", "wait 1", "key Mouse0", "wait 1", "key Mouse0", "wait 1", "key Mouse0", "wait 3",
                "key Alpha9", "goto World/Animals/Chicken", "key Mouse0", "wait 0.5", "goto World/Animals/Chicken", "key Mouse0", "wait 3",
                "key Tab", "rclick Canvas/Inventory/Slots/Slot9", "click Canvas/AnswerPanel/Drop", "key Tab");
            play.Console("time night");
            play.Do("wait 2", "goto World/Buildings/Bed(Clone)/Sleep", "key F", "wait 0.5",
                "goto World/Treasures/Ruins/Treasure", "wait 0.2", "key E", "wait 0.1", "key Escape");
            // Lowering health leaves room for the meat eaten next to raise it; the HUD shows
            // 70/100 before quitting.
            play.One<food>().Health = 50;
            play.Do("goto World/Items/Meat(Clone)", "wait 0.2", "key E", "key Alpha3", "key Mouse0",
                "goto World/Locations/Forest", "wait 0.5", "goto World/Rocks/Rock", "wait 5");
            // A tamed cow, as the game's taming would leave it.
            Object.Instantiate(play.Find("Prefabs/Mobs/Cow"), play.Find("World/Entities").transform).transform.position = new Vector3(-14, 0, -8);

            before = Kept(play);
            // The day time is read after Kept, just before quitting, so the loaded time can only
            // be slightly later.
            time = play.One<DayCicle>().TimeOfDay;
            play.Do("quit");
        }
        // These exact values confirm that the play actually changed the state; otherwise matching
        // a fresh game would pass as well.
        foreach (string shown in new[] { "Canvas/Inventory/Slots/Slot1/Durability: 46/50", "Canvas/Inventory/Armor/Helmet: [helmet_worn]", "Canvas/Gold/Amount: \"510\"",
            "Canvas/Health/Health: 70/100", "Canvas/Buffs/Buff(Clone)/Icon: [buff_defence]", "Canvas/Level/Exp: \"2/75\"", "Canvas/Level/Level: \"lvl - 2\"" })
            Assert.Contains(shown, before);
        Assert.Contains(before, l => l.StartsWith("item 4x1:59/60:0"));
        // The seed bed line ends with growth time 20, water level 20 and one child under its
        // second child.
        Assert.Contains(before, l => l.StartsWith("building SeedBed(Clone)") && l.EndsWith(" 20 20 1"));

        // The second pass loads the save that quitting the first reload wrote.
        for (int start = 0; start < 2; start++)
        using (var play = Reload(data))
        {
            Assert.Equal(before, Kept(play));
            Assert.Equal("Canvas/Inventory/Stats/Defence: \"DEF:7\"", play.Do("key Tab").Shown("Canvas/Inventory/Stats/Defence"));
            // Allows up to 0.01 of time passing between loading and reading the value.
            Assert.InRange(play.One<DayCicle>().TimeOfDay, time, time + 0.01f);
            Assert.False(play.One<Inventory>().item[2].Equiped);
            // Play sends console output to its log, so any exception the game logs during the load
            // fails the test.
            Assert.DoesNotContain("Exception", play.Log);
            play.Do("quit");
        }
    }

    [Fact]
    public void HealthAboveTheBaseThatAPerkAllowsComesBack()
    {
        string data, shown;
        using (var play = new Play().NewGame())
        {
            data = play.Data;
            // Three points, as levels 2 to 4 would give, for Toughness and then Vitality (+20 health).
            play.One<LevelSystem>().NonActivePoints = 3;
            play.Do("key P", "click Canvas/Perks/Panel/List/Toughness", "click Canvas/Perks/Panel/Activate",
                "click Canvas/Perks/Panel/List/Vitality", "click Canvas/Perks/Panel/Activate", "key P");
            // Using item 7 in slot 1 brings health to 120, above the 100 base, which only Vitality
            // permits.
            play.Console("additem 7").Do("key Alpha1", "key Mouse0");
            Assert.Equal(120, play.One<food>().Health);
            // The Hp text is recorded so the reloaded panel can be compared with it exactly.
            shown = play.Do("key Tab").Shown("Canvas/Inventory/Stats/Hp");
            play.Do("quit");
        }
        using var again = Reload(data);
        Assert.Equal(120, again.One<food>().Health);
        Assert.Equal(shown, again.Do("key Tab").Shown("Canvas/Inventory/Stats/Hp"));
    }

    [Fact]
    public void TalkNeedsOfTheSceneKeepTheirStateAndOneAddedByAnEventComesBackThroughEverySave()
    {
        string data;
        using (var play = new Play().NewGame().Talk("Hunter", 0, 0))
        {
            data = play.Data;
            // A talk need added to the hunter's quest, as an Inspector event calling AddTalkQuest would add it.
            QuestTalk trader = ScriptableObject.CreateInstance<QuestTalk>();
            trader.NPCname = "Trader";
            play.One<QuestsManager>().Quests[0].AddTalkQuest(trader);
            // Talking to Smith with answer 1 counts that need, and quitting saves the game.
            play.Talk("Smith", 1).Do("quit");
        }
        for (int start = 0; start < 2; start++)
        {
            using var play = Reload(data).Do("key J", "click Canvas/Quests/Journal/List/0");
            // Split(": ")[1] takes the quoted count text: Smith is done at 1/1, and the added
            // Trader need stays at 0/1 after each load.
            Assert.Equal(new[] { "\"Smith:1/1\"", "\"Trader:0/1\"" }, play.Screen().Where(l => l.Contains("/Talk(Clone)/Count")).Select(l => l.Split(": ")[1]));
            play.Do("quit");
        }
    }
}
