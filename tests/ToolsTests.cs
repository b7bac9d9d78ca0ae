/*
 * Tests for tools, creatures, building, farming, the bed's respawn and the night's enemies. Each
 * test runs on a fresh game driven through Play. Start builds a game with items added by console
 * so they land in the hotbar in order, and the other helpers count objects by name, read a mob's
 * health and measure the distance between two found objects. Assertions compare screen lines,
 * component fields and counts of spawned clones, and each step relies on the state left by the
 * ones before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 25-32 (tools, mobs, building, farming), the bed's respawn (job 17) and the night's enemies and raid (job 20).
public class ToolsTests
{
    // A new game with these items added through the console, in hotbar slots 1, 2, ...
    static Play Start(params int[] items)
    {
        var play = new Play().NewGame();
        // All ids go in one Console call, in the given order, which decides the hotbar slot each
        // item lands in.
        play.Console(items.Select(id => "additem " + id).ToArray());
        return play;
    }

    /// <summary>
    /// Counts the objects in Engine.Roots whose name matches exactly, such as the Wood(Clone)
    /// drops.
    /// </summary>
    static int Count(string name) { return Engine.Roots.Count(r => r.name == name); }

    static float Health(Play play, string mob) { return play.Get<Mob>(mob).Health; }

    static float Distance(Play play, string a, string b) { return Vector3.Distance(play.Find(a).transform.position, play.Find(b).transform.position); }

    [Fact]
    public void AxeChopsATreeThatFallsAndDropsWood()
    {
        using var play = new Play().NewGame().Do("goto World/Items/Axe(Clone)", "key E");
        play.Do("key Alpha1", "goto World/Trees/New/Oak(Clone)/Trunk");
        // Looking at a tree with the axe shows the tooltip; looking at a rock hides it again.
        Assert.Equal("Canvas/TreeTooltip/Name: \"Oak\"", play.Shown("Canvas/TreeTooltip/Name"));
        Assert.Equal("Canvas/TreeTooltip/Hp: \"100HP/100.0HP\"", play.Shown("Canvas/TreeTooltip/Hp"));
        Assert.Equal("Canvas/TreeTooltip/Level: \"LVL - 1\"", play.Shown("Canvas/TreeTooltip/Level"));
        // A green level means the tree is within the axe's strength.
        Assert.Equal(Color.green, play.Get<Text>("Canvas/TreeTooltip/Level").color);
        play.Do("goto World/Rocks/Rock");
        Assert.Null(play.Shown("Canvas/TreeTooltip/Name"));

        // Each chop takes 25 of the oak's 100 health. Four chops fell it, wear the axe from 50 to
        // 46 and hide the tooltip, and 2 seconds later the oak is gone, leaving 3 Wood.
        play.Do("goto World/Trees/New/Oak(Clone)/Trunk", "key Mouse0", "wait 1");
        Assert.Equal("Canvas/TreeTooltip/Health: 75/100", play.Shown("Canvas/TreeTooltip/Health"));
        play.Do("key Mouse0", "wait 1", "key Mouse0", "wait 1", "key Mouse0", "wait 1");
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Durability: 46/50", play.Shown("Canvas/Hotbar/Slots/Slot1/Durability"));
        Assert.Null(play.Shown("Canvas/TreeTooltip/Name"));
        play.Do("wait 2");
        Assert.Null(play.Find("World/Trees/New/Oak(Clone)"));
        Assert.Equal(3, Count("Wood(Clone)"));
    }

    [Fact]
    public void TheAxeFailsOnATreeAboveItsStrengthAndHitsTwiceOnTheBonusSpot()
    {
        using var play = Start(GameScene.Axe);
        play.Do("key Alpha1", "goto World/Trees/New/Pine(Clone)/Trunk", "key Mouse0", "wait 1");
        // The pine's level is shown in red: the chop leaves its 200 health and the axe's
        // durability unchanged.
        Assert.Equal(Color.red, play.Get<Text>("Canvas/TreeTooltip/Level").color);
        Assert.Equal("Canvas/TreeTooltip/Hp: \"200HP/200.0HP\"", play.Shown("Canvas/TreeTooltip/Hp"));
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Durability: 50/50", play.Shown("Canvas/Hotbar/Slots/Slot1/Durability"));

        // A chop on the old oak's bonus spot counts twice, taking 100 to 50, and a second chop
        // removes the spot.
        play.Do("goto TreeBonus", "key Mouse0", "wait 1");
        Assert.Equal("Canvas/TreeTooltip/Name: \"Old oak\"", play.Shown("Canvas/TreeTooltip/Name"));
        Assert.Equal(50, play.Get<Tree>("World/Trees/Forest/OldOak").health);
        play.Do("key Mouse0", "wait 2");
        Assert.Null(play.Find("TreeBonus"));
    }

    [Fact]
    public void PerkFoodAndEnchantBuffsAddToTheAxeAndTheSword()
    {
        using var play = Start(GameScene.Axe, GameScene.Sword);
        var inventory = play.One<Inventory>();
        // Both items get spell level 1 before the perks and food buff are set.
        foreach (Item item in inventory.item.Take(2)) item.spells.SpellLevel = 1;
        var stats = play.One<Statistic>();
        stats.Perks = new[] { new Perk { Class = PerkClass.AxeAttack, ValueBoost = 5, Active = true }, new Perk { Class = PerkClass.Attack, ValueBoost = 3, Active = true } };
        stats.CheckPerks();
        var food = play.One<food>();
        food.CurrBuffs.Add(new buffs { buffType = FoodBuffs.AttackBuff, Value = 2, useTime = 100 });
        food.BuffChange();

        play.Do("key Alpha1", "goto World/Trees/New/Oak(Clone)/Trunk", "key Mouse0", "wait 1");
        // The expected health writes the hit out as its parts: 25 + 5 + 2 for the axe on the oak,
        // and 10 + 2 + 3 + 3 for the sword on the 40-health boar.
        Assert.Equal(100 - (25 + 5 + 2), play.Get<Tree>("World/Trees/New/Oak(Clone)").health);
        play.Do("key Alpha2", "goto World/Animals/Boar", "key Mouse0", "wait 1");
        Assert.Equal(40 - (10 + 2 + 3 + 3), Health(play, "World/Animals/Boar"));
    }

    [Fact]
    public void SwordCombosHurtAMobAndWearTheSword()
    {
        using var play = Start(GameScene.Sword);
        var anim = play.Get<Animator>("Hands/Holder/Sword");
        // Three clicks 0.9 seconds apart set Combo0, Combo1 and Combo2 in turn.
        play.Do("key Alpha1", "goto World/Animals/Boar", "key Mouse0", "wait 0.9");
        Assert.True(anim.GetBool("Combo0"));
        play.Do("key Mouse0", "wait 0.9", "key Mouse0", "wait 0.9");
        Assert.True(anim.GetBool("Combo1") && anim.GetBool("Combo2"));
        // Three hits of 10 take the boar from 40 to 10 and wear the sword from 60 to 57. After 1.5
        // seconds idle, every combo flag is cleared.
        Assert.Equal("World/Animals/Boar/UI/Health: 10/40", play.Shown("World/Animals/Boar/UI/Health"));
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Durability: 57/60", play.Shown("Canvas/Hotbar/Slots/Slot1/Durability"));
        play.Do("wait 1.5");
        Assert.False(anim.GetBool("Combo0") || anim.GetBool("Combo1") || anim.GetBool("Combo2"));
    }

    [Fact]
    public void TheBowShootsOnlyWithArrowsAndTheArrowHurtsAMob()
    {
        using var play = Start(GameScene.Bow);
        // With no arrows the shot does nothing: the boar keeps 40 and the bow keeps 40/40.
        play.Do("key Alpha1", "goto World/Animals/Boar 5", "hold Mouse1", "wait 1", "key Mouse0", "release Mouse1", "wait 1");
        Assert.Equal(40, Health(play, "World/Animals/Boar"));
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Durability: 40/40", play.Shown("Canvas/Hotbar/Slots/Slot1/Durability"));

        play.Console("additem 6", "additem 6");
        // With two arrows, one flies and takes 15 of the boar's health. One arrow is left and the
        // bow wears to 39.
        play.Do("hold Mouse1", "wait 1", "key Mouse0", "release Mouse1");
        Assert.Equal(1, Count("FlyingArrow(Clone)"));
        play.Do("wait 1");
        Assert.Equal(25, Health(play, "World/Animals/Boar"));
        Assert.Equal(1, play.One<Inventory>().item[1].countItem);
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Durability: 39/40", play.Shown("Canvas/Hotbar/Slots/Slot1/Durability"));

        // Arrows in two stacks: a shot takes one from the first only.
        play.Console("additem 6", "additem 6", "additem 6");
        // The single arrow plus three more make 4. Divide splits them 2 and 2 into items 1 and 17,
        // and the shot then takes from item 1 only, leaving 1 and 2.
        play.Do("key Tab", "rclick Canvas/Inventory/Slots/Slot2", "click Canvas/AnswerPanel/Divide", "key Tab");
        play.Do("hold Mouse1", "wait 1", "key Mouse0", "release Mouse1");
        Assert.Equal((1, 2), (play.One<Inventory>().item[1].countItem, play.One<Inventory>().item[17].countItem));
    }

    [Fact]
    public void EnemiesSpawnAtTheFortWhenThePlayerIsNearAndAtTheCampAtNight()
    {
        using var play = Start(GameScene.ChestItem);
        var camp = play.Get<EnemySpawn>("World/EnemySpawns/Camp");
        var fort = play.Get<EnemySpawn>("World/EnemySpawns/Fort");
        // The fort spawns only once the player is 30 away, and exactly on its spawn point; the
        // camp spawns only at night.
        play.Do("wait 10");
        Assert.Null(fort.SpawnedEnemy);
        play.Do("goto World/EnemySpawns/Fort 30", "wait 10");
        Assert.Equal(fort.transform.position, fort.SpawnedEnemy.transform.position);
        Assert.Null(camp.SpawnedEnemy);
        play.Console("time night");
        play.Do("wait 1");
        Assert.NotNull(camp.SpawnedEnemy);

        // A bandit hits a building it touches, and no more once it has left it to chase the player.
        play.Place("Alpha1");
        var chest = play.Get<building>("World/Buildings/Chest(Clone)");
        play.Do("goto World/Locations/Snowfield/Campfire", "goto World/Buildings/Chest(Clone) 3");
        play.Console("spawn 0");
        play.Do("wait 3");
        Assert.True(chest.Health < 100);
        // From 10 away the bandit leaves the chest. The chest's health is read after 2 seconds and
        // must hold for 3 more.
        play.Do("goto World/Buildings/Chest(Clone) 10", "wait 2");
        int health = chest.Health;
        play.Do("wait 3");
        Assert.Equal(health, chest.Health);
        // It left mid-swing; from the stones, on the chest's far side, the player draws it back against the chest.
        play.Do("goto World/Items/Stone(Clone)", "goto World/Buildings/Chest(Clone) 3", "wait 3");
        Assert.True(chest.Health < health);
    }

    [Fact]
    public void AnEnemyChasesAndHitsThePlayerDiesForExpAndDropsAndRespawnsLater()
    {
        using var play = Start(GameScene.Sword);
        play.Console("time night");
        // At night, starting 5 away, the bandit closes to within 2.5 and hurts the player within 3
        // seconds.
        play.Do("wait 1", "key Alpha1", "goto Bandit(Clone) 5", "wait 3");
        Assert.True(Distance(play, "Bandit(Clone)", "Player") < 2.5f);
        Assert.True(play.One<food>().Health < 100);
        Assert.Equal("Bandit(Clone)/UI/Name: \"Bandit\"", play.Shown("Bandit(Clone)/UI/Name"));
        Assert.Equal("Bandit(Clone)/UI/Type/Angry: [mob_angry]", play.Shown("Bandit(Clone)/UI/Type/Angry"));

        // Three sword hits kill the bandit for 20 exp and 3 dropped arrows, and 35 seconds later a
        // bandit is back.
        play.Do("goto Bandit(Clone)", "key Mouse0", "wait 0.9", "key Mouse0", "wait 0.9", "key Mouse0", "wait 5");
        Assert.Equal(20, play.One<LevelSystem>().Exp);
        Assert.Equal(3, Count("Arrow(Clone)"));
        Assert.Equal(0, Count("Bandit(Clone)"));
        play.Do("wait 35");
        Assert.Equal(1, Count("Bandit(Clone)"));
    }

    [Fact]
    public void ARaidSendsTheNightsEnemiesToTheBed()
    {
        using var play = Start(GameScene.BedItem);
        play.Place("Alpha1");
        play.Console("time night");
        play.Do("goto World/Buildings/Bed(Clone)/Sleep", "key F", "wait 1");
        var bed = play.Get<building>("World/Buildings/Bed(Clone)");
        var raid = play.One<EnemyRaid>();
        // Sleeping at night sets the raid's target to the bed's second child.
        Assert.Equal(bed.transform.GetChild(1), raid.bed);

        // What DayCicle does at night on a roll of 1 in 1000.
        raid.StartRaid();
        // After StartRaid, the bandit reaches within 2 of the bed's Spawn point in 30 seconds.
        play.Do("wait 30");
        Assert.True(Distance(play, "Bandit(Clone)", "World/Buildings/Bed(Clone)/Spawn") < 2);
    }

    [Fact]
    public void WolvesHuntAnimalsAndThePlayerAndFollowANewLeader()
    {
        using var play = new Play().NewGame();
        var deer = play.Get<Mob>("World/Animals/Deer");
        float start = Distance(play, "World/Animals/Wolf", "World/Animals/Deer");
        // Within a second the wolf has closed more than 2 units on the deer, and it kills it
        // within 15 more. Kills by the wolf give no exp.
        play.Do("wait 1");
        Assert.True(Distance(play, "World/Animals/Wolf", "World/Animals/Deer") < start - 2);
        play.Do("wait 15");
        Assert.True(deer.Health <= 0);
        Assert.Equal(0, play.One<LevelSystem>().Exp);
        play.Do("goto World/Animals/Wolf 5", "wait 6");
        Assert.True(play.One<food>().Health < 100);

        // A pack is its leader and 0 to MaxWolfs-1 more: spawn wolves, away from other animals, until one leads others.
        play.Do("goto World/EnemySpawns/Camp");
        Wolf leader = null;
        // Up to ten wolves are spawned, 1.5 seconds apart, until one leads a pack of more than
        // one.
        for (int i = 0; i < 10 && leader == null; i++)
        {
            play.Console("spawn 1");
            play.Do("wait 1.5");
            leader = Object.FindObjectsOfType<Wolf>().FirstOrDefault(w => w.Leader && w.ThisPack.Wolfs.Count > 1);
        }
        WolfsPack pack = leader.ThisPack;
        Assert.All(pack.Wolfs, w => Assert.Same(pack, w.ThisPack));
        Wolf next = pack.Wolfs[1];
        // Killing the leader passes leadership to the pack's second wolf. Its own WolfsPack
        // becomes the pack, and the dead leader is no longer in it.
        leader.GetComponent<Mob>().TakeDamage(100, true);
        Assert.True(next.Leader);
        Assert.Same(next.GetComponent<WolfsPack>(), next.ThisPack);
        Assert.DoesNotContain(leader, next.ThisPack.Wolfs);
    }

    [Fact]
    public void TheBoarFightsBackOtherAnimalsFleeAndAKillGivesExpAndMeat()
    {
        using var play = Start(GameScene.Sword);
        // The chicken is left with 5 health after the hit and flees beyond 5. The cow flees too,
        // while the boar stays within 2 and hurts the player.
        play.Do("key Alpha1", "goto World/Animals/Chicken", "key Mouse0", "wait 2");
        Assert.Equal(5, Health(play, "World/Animals/Chicken"));
        Assert.True(Distance(play, "World/Animals/Chicken", "Player") > 5);
        play.Do("goto World/Animals/Cow", "key Mouse0", "wait 2");
        Assert.True(Distance(play, "World/Animals/Cow", "Player") > 5);
        play.Do("goto World/Animals/Boar", "key Mouse0", "wait 3");
        Assert.True(Distance(play, "World/Animals/Boar", "Player") < 2);
        Assert.True(play.One<food>().Health < 100);

        // Killing the spawned deer gives 10 exp and drops 2 meat within 4 of where it stood.
        play.Console("spawn 3");
        Vector3 deer = play.Find("Deer(Clone)").transform.position;
        play.Do("goto Deer(Clone)", "key Mouse0", "wait 5");
        Assert.Equal(10, play.One<LevelSystem>().Exp);
        Assert.Equal(0, Count("Deer(Clone)"));
        Assert.Equal(2, Engine.Roots.Count(r => r.name == "Meat(Clone)" && Vector3.Distance(r.transform.position, deer) < 4));
    }

    [Fact]
    public void OnlyThePlayersKillsGiveExpAndEveryDeathDrops()
    {
        using var play = Start();
        // The cow's kill, with false, gives no exp and the wolf's, with true, gives 10. Both
        // deaths drop meat, 3 + 1 in all.
        play.Get<Mob>("World/Animals/Cow").TakeDamage(100, false);
        play.Get<Mob>("World/Animals/Wolf").TakeDamage(100, true);
        play.Do("wait 5");
        Assert.Equal(10, play.One<LevelSystem>().Exp);
        Assert.Equal(3 + 1, Count("Meat(Clone)"));
    }

    [Fact]
    public void ABuildItemShowsAPreviewThatTurnsNudgesAndIsPlacedAndTakenDown()
    {
        using var play = Start(GameScene.ChestItem);
        // From 5 away the chest item shows a green preview. Q turns it to 270° and two down arrows
        // move it to X:2.
        play.Do("key Alpha1", "goto World/BuildSite 5", "wait 0.3");
        Assert.Equal("Canvas/Build/Keys/Text: \"Q/E rotate, Alt lock, arrows move, LMB place\"", play.Shown("Canvas/Build/Keys/Text"));
        Transform preview = play.Find("World/Buildings/Chest(Clone)").transform;
        Assert.Equal(Kit.Material("green"), preview.GetChild(0).GetComponent<MeshRenderer>().material);
        play.Do("key Q", "key DownArrow", "key DownArrow", "wait 0.1");
        Assert.Equal(270, preview.eulerAngles.y, 1);
        Assert.Equal("Canvas/Build/Info/X: \"X:2\"", play.Shown("Canvas/Build/Info/X"));
        float x = preview.position.x;

        // Placing keeps the preview's x, uses up the item and hides the preview mesh.
        play.Do("key Mouse0", "wait 0.3");
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
        Assert.Equal(x, preview.position.x);
        Assert.False(preview.GetChild(0).GetComponent<MeshRenderer>().enabled);

        // Holding Delete shows the building's health. After 5.5 seconds in all, the chest is taken
        // down and its item is back in slot 1.
        play.Do("goto World/Buildings/Chest(Clone)", "hold Delete", "wait 1");
        Assert.Equal("Canvas/Build/Progress/Health: \"HEALTH:100\"", play.Shown("Canvas/Build/Progress/Health"));
        play.Do("wait 4.5", "release Delete", "wait 0.1");
        Assert.Null(play.Find("World/Buildings/Chest(Clone)"));
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Icon: [chest]", play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
    }

    [Fact]
    public void APreviewStuckInSomethingIsRedAndCannotBePlaced()
    {
        using var play = Start(GameScene.ChestItem);
        // At 3.6 away the preview overlaps something, so it turns red and the click does not place
        // it or use the item.
        play.Do("key Alpha1", "goto World/BuildSite 3.6", "wait 0.3", "key Mouse0", "wait 0.3");
        var preview = play.Get<building>("World/Buildings/Chest(Clone)");
        Assert.True(preview.StuckInObject);
        Assert.Equal(Kit.Material("red"), preview.transform.GetChild(0).GetComponent<MeshRenderer>().material);
        Assert.False(preview.IsBuild);
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Icon: [chest]", play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));

        // At 5 away the overlap ends and the preview turns green again.
        play.Do("goto World/BuildSite 5", "wait 0.3");
        Assert.False(preview.StuckInObject);
        Assert.Equal(Kit.Material("green"), preview.transform.GetChild(0).GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void AChestBuildingDropsItsContentsWhenTakenDownOrBroken()
    {
        using var play = Start(GameScene.ChestItem, GameScene.ChestItem);
        play.Place("Alpha1", "DownArrow");
        play.Place("Alpha1", "UpArrow");
        Create[] chests = Object.FindObjectsOfType<Create>().Where(c => c.GetComponentInParent<building>() != null).ToArray();
        foreach (Create chest in chests)
        {
            chest.items[0] = new Item();
            // The prefab for an id is the child at id - 1, so each chest gets one Stone in its
            // first slot.
            chest.items[0].SetPropertis(play.One<Inventory>().PrefabsParent.transform.GetChild(GameScene.Stone - 1).GetComponent<Item>());
        }

        // Taking down one chest drops its Stone; setting the other's Health to 0 breaks it and
        // drops the second. No chest Create is left under a building.
        play.Do("goto World/Buildings/0", "hold Delete", "wait 5.5", "release Delete");
        Assert.Equal(1, Count("Stone(Clone)"));
        chests[1].GetComponentInParent<building>().Health = 0;
        play.Do("wait 0.2");
        Assert.Equal(2, Count("Stone(Clone)"));
        Assert.DoesNotContain(Object.FindObjectsOfType<Create>(), c => c.GetComponentInParent<building>() != null);
    }

    [Fact]
    public void TheBedSleepsOnlyAtNightAndThePlayerRespawnsThereLeavingItsItems()
    {
        using var play = Start(GameScene.BedItem, GameScene.Axe);
        play.Place("Alpha1");
        play.Do("goto World/Buildings/Bed(Clone)/Sleep");
        Assert.Equal("Canvas/UsePrompt/Name: \"Sleep\"", play.Shown("Canvas/UsePrompt/Name"));
        play.Do("key F");
        // Before night the bed refuses to sleep and shows the error panel.
        Assert.Equal("Canvas/ErrorPanel/Panel/Description: \"Спать можно только ночью\"", play.Shown("Canvas/ErrorPanel/Panel/Description"));
        play.Console("time night");
        play.Do("wait 2", "key F");
        // Sleeping at night moves the clock to 0.1.
        Assert.Equal(0.1f, play.One<DayCicle>().TimeOfDay, 2);

        play.Do("goto World/Rocks/Rock");
        Vector3 died = play.Find("Player").transform.position;
        play.One<food>().TakeDamage(500);
        // After death the player respawns at the bed's Spawn point, and the hotbar's axe is
        // dropped within 4 of where the player died.
        play.Do("click Canvas/DeadPanel/Respawn", "wait 1");
        Assert.Equal(play.Find("World/Buildings/Bed(Clone)/Spawn").transform.position, play.Find("Player").transform.position);
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot2/Icon"));
        Assert.True(Vector3.Distance(died, play.Find("Axe(Clone)").transform.position) < 4);
    }

    [Fact]
    public void ADoorOpensAWorkstationBecomesUsableAndASaplingGrowsIntoATree()
    {
        using var play = Start(GameScene.DoorItem, GameScene.WorkstationItem, GameScene.Sapling);
        play.Place("Alpha1", "DownArrow");
        play.Place("Alpha2", "UpArrow");
        play.Place("Alpha3");
        // E toggles the door's Open flag on and then off.
        play.Do("goto World/Buildings/Door(Clone) 2", "wait 0.2", "key E");
        Assert.True(play.Get<Animator>("World/Buildings/Door(Clone)").GetBool("Open"));
        play.Do("key E");
        Assert.False(play.Get<Animator>("World/Buildings/Door(Clone)").GetBool("Open"));

        play.Console("additem 1", "additem 1", "additem 1", "additem 2", "additem 2");
        play.Do("goto World/Buildings/Workstation(Clone)/Workstation 1", "wait 1");
        Assert.Equal("Canvas/UsePrompt/Name: \"Workstation\"", play.Shown("Canvas/UsePrompt/Name"));
        // Items 1 and 2 feed the workstation's first recipe, which crafts an Axe, and the Axe is
        // then the only item left.
        play.Do("key F", "click Canvas/Crafting/Panel/Recipes/0", "click Canvas/Crafting/Panel/Craft", "wait 2.2", "key Escape");
        Assert.Equal(GameScene.Axe, play.One<Inventory>().item.Single(i => i.id != 0).id);

        int trees = play.Find("World/Trees/New").transform.childCount;
        // After 30 seconds the sapling is gone and the New tree group has one more child.
        play.Do("wait 30");
        Assert.Null(play.Find("World/Buildings/Sapling(Clone)"));
        Assert.Equal(trees + 1, play.Find("World/Trees/New").transform.childCount);
    }

    [Fact]
    public void ASeedBedGrowsACropWithWaterAndFertilizer()
    {
        using var play = Start(GameScene.SeedBed, GameScene.WateringCan, GameScene.FertilizerBag);
        play.Place("Alpha1");
        play.Do("goto World/Buildings/SeedBed(Clone) 2", "wait 3");
        var plant = play.Get<Plant>("World/Buildings/SeedBed(Clone)");
        // The seed bed alone does not grow.
        Assert.Equal(0, plant.GrowthTime);
        // Watering and fertilizing each cost one use (10 to 9, 5 to 4). Growth then reaches 8 to
        // 12 in 5 seconds, and 6 seconds later the carrot can be picked into slot 1.
        play.Do("key Alpha2", "key Mouse0", "key Alpha3", "key Mouse0");
        Assert.Equal("Canvas/Hotbar/Slots/Slot2/Durability: 9/10", play.Shown("Canvas/Hotbar/Slots/Slot2/Durability"));
        Assert.Equal("Canvas/Hotbar/Slots/Slot3/Durability: 4/5", play.Shown("Canvas/Hotbar/Slots/Slot3/Durability"));
        play.Do("wait 5");
        Assert.InRange(plant.GrowthTime, 8, 12);
        play.Do("wait 6", "goto World/Buildings/SeedBed(Clone)/Crop/Carrot(Clone)", "key E");
        Assert.Equal("Canvas/Hotbar/Slots/Slot1/Icon: [carrot]", play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
    }
}
