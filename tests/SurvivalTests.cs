/*
 * End-to-end tests of the survival systems: health, food, buffs, energy, temperature, the day
 * cycle, weather, quests, dialogues, levels and perks. Each test drives a fresh game through Play,
 * using input strings ("key", "hold", "wait", "goto", "click"), console commands and direct writes
 * to component fields. It then checks component fields or rendered screen lines read back through
 * Shown and Screen. The private helpers at the top wrap steps that recur: opening a journal entry,
 * comparing one screen line, reading a dialogue answer and measuring a one-second walk. Each step
 * changes the state the next one checks, so the order of steps in a test matters.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static Kit;

// Issue 6: food and health, energy, temperature, day and night, quests, dialogues, levels and perks.
public class SurvivalTests
{
    /// <summary>
    /// Presses J to open the journal and clicks the entry at that list position. It returns the
    /// same Play so Complete or Close can be chained onto it. J toggles the journal, as the quest
    /// test shows by pressing it twice, so the journal must be closed before this is called.
    /// </summary>
    static Play OpenQuest(Play play, int index)
    {
        return play.Do("key J", "click Canvas/Quests/Journal/List/" + index);
    }

    /// <summary>
    /// Shown returns the whole screen line with its path and a colon in front, so the expected
    /// value is rebuilt in that same form. In the expected values below, quoted strings are text
    /// and bracketed names are images.
    /// </summary>
    static void Shows(Play play, string path, string shown) { Assert.Equal(path + ": " + shown, play.Shown(path)); }

    /// <summary>
    /// Reads the label of the answer button that sits at that index under the dialogue's Answers.
    /// </summary>
    static string Answer(Play play, int index) { return play.Get<Text>("Canvas/Dialogue/Panel/Answers/" + index + "/Text").text; }

    // Walks forward for a second and gives the distance walked.
    static float Walk(Play play)
    {
        // Only x and z are measured, so height changes don't count. Callers compare the result to
        // whole metres with a precision of 0 digits.
        Vector3 from = play.Find("Player").transform.position;
        play.Do("hold W", "wait 1", "release W");
        Vector3 to = play.Find("Player").transform.position;
        return new Vector2(to.x - from.x, to.z - from.z).magnitude;
    }

    [Fact]
    public void EatingMeatInHandRaisesHealthAndFoodAndShowsItsBuffUntilItRunsOut()
    {
        using var play = new Play().NewGame();
        food food = play.One<food>();
        // Health and food start at 50 so the gains stay below the cap: 50+20 gives 70/100 and
        // 50+30 gives 80/100.
        food.Health = 50;
        food.Food1 = 50;
        // Picks up the meat, selects hotbar slot 1 and eats it with the left mouse button.
        play.Do("goto World/Items/Meat(Clone)", "key E", "key Alpha1", "key Mouse0");
        Shows(play, "Canvas/Health/Health", "70/100");
        Shows(play, "Canvas/Health/Food", "80/100");
        Shows(play, "Canvas/Buffs/Buff(Clone)/Icon", "[buff_defence]");
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot1/Icon/Count"));
        play.Do("key Tab");
        // The inventory stats, opened with Tab, include the meat's buff of 5 in the defence
        // figure.
        Shows(play, "Canvas/Inventory/Stats/Defence", "\"DEF:5\"");
        // Tab closes the inventory. The 31-second wait outlasts the buff, so its icon and
        // DefenceBuff are both gone, and food has drained below the 80 it reached.
        play.Do("key Tab", "wait 31");
        Assert.Null(play.Shown("Canvas/Buffs/Buff(Clone)/Icon"));
        Assert.Equal(0, food.DefenceBuff);
        Assert.True(food.Food1 < 80);
    }

    [Fact]
    public void DeathShowsThePanelStopsTimeAndWithNoBedRespawnStartsAFreshGame()
    {
        using var play = new Play().NewGame();
        // The meat is picked up only so the hotbar holds something the respawn has to clear.
        play.Do("goto World/Items/Meat(Clone)", "key E");
        // With half a health point left, the Snowfield's cold kills the player within the 6
        // seconds waited.
        play.One<food>().Health = 0.5f;
        play.Do("goto World/Locations/Snowfield", "wait 6");
        Shows(play, "Canvas/DeadPanel/Text", "\"YOU DIED\"");
        // Death sets timeScale to 0, so the day clock must not move during the next 5 seconds.
        Assert.Equal(0, Time.timeScale);
        float time = play.One<DayCicle>().TimeOfDay;
        play.Do("wait 5");
        Assert.Equal(time, play.One<DayCicle>().TimeOfDay);

        // No bed has been placed, so respawning starts a new game. The checks below expect full
        // health, an empty hotbar, the starting 17° and a save file written under the play's data
        // folder.
        play.Do("click Canvas/DeadPanel/Respawn", "wait 2");
        Assert.Null(play.Shown("Canvas/DeadPanel/Text"));
        Assert.Equal(1, Time.timeScale);
        Shows(play, "Canvas/Health/Health", "100/100");
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
        Shows(play, "Canvas/Temperature/Value", "\"17°\"");
        Assert.True(File.Exists(Path.Combine(play.Data, "save", "test.save")));
    }

    [Fact]
    public void DamageIsLessTheDefenceOfFoodAndPerksButAtLeastOneAndStarvingHurts()
    {
        using var play = new Play().NewGame();
        food food = play.One<food>();
        // With no defence, a hit of 10 takes the full 10.
        food.TakeDamage(10);
        Assert.Equal(90, food.Health);
        // The buff goes straight into the list, so BuffChange has to be called to apply it before
        // the next hit. The next hit then does 10-5 = 5, taking health from 90 to 85.
        food.CurrBuffs.Add(new buffs { buffType = FoodBuffs.DefenceBuff, BuffLvl = 1, Value = 5, useTime = 100 });
        food.BuffChange();
        food.TakeDamage(10);
        Assert.Equal(85, food.Health);
        play.One<LevelSystem>().NonActivePoints = 1;
        // The Toughness perk adds defence: 10-5-3 = 2, so health goes from 85 to 83.
        play.Do("key P", "click Canvas/Perks/Panel/List/Toughness", "click Canvas/Perks/Panel/Activate", "key P");
        food.TakeDamage(10);
        Assert.Equal(83, food.Health);
        // A hit of 8 against 8 defence would do nothing, but damage is at least 1, so health goes
        // from 83 to 82.
        food.TakeDamage(8);
        Assert.Equal(82, food.Health);

        // Food of 0.1 runs out early in the wait, and starving then costs health. The range allows
        // a loss of 0.29 to 0.7 from 82.
        food.Food1 = 0.1f;
        play.Do("wait 6");
        Shows(play, "Canvas/Health/Food", "0/100");
        Assert.InRange(food.Health, 81.3f, 81.71f);
    }

    [Fact]
    public void BuffsOfOneKindRenewOrUpgradeOthersAddUpAndEachRunsOutOnItsOwn()
    {
        using var play = new Play().NewGame();
        food food = play.One<food>();
        // The held meat's foodItem is kept so its FoodBuff can be swapped before the later bites.
        foodItem meat = play.Find("Hands/Holder/Meat").GetComponent<foodItem>();
        // Four of item 7 are added, one for each bite in this test.
        for (int i = 0; i < 4; i++) play.Console("additem 7");
        // The first bite was 35 seconds ago, longer than a defence buff lasts (31 seconds is
        // enough in the first test). DefenceBuff is still 5, not 10, so the second bite renewed
        // the buff instead of stacking on it.
        play.Do("key Alpha1", "key Mouse0", "wait 20", "key Mouse0", "wait 15");
        Assert.Equal(5, food.DefenceBuff);

        // A higher-level buff of the same kind replaces the current one: 8, not 5+8.
        meat.FoodBuff = new buffs { buffType = FoodBuffs.DefenceBuff, BuffLvl = 2, Value = 8, useTime = 30 };
        play.Do("key Mouse0");
        Assert.Equal(8, food.DefenceBuff);
        // A buff of a different kind sits beside the defence buff, so two buff icons show.
        meat.FoodBuff = new buffs { buffType = FoodBuffs.AttackBuff, BuffLvl = 1, Value = 3, useTime = 10 };
        play.Do("key Mouse0");
        Assert.Equal(3, food.AttackBuff);
        Assert.Equal(2, play.Screen().FindAll(l => l.StartsWith("Canvas/Buffs/Buff(Clone)/Icon")).Count);
        // After 11 seconds only the 10-second attack buff has ended; the 30-second defence buff is
        // still active.
        play.Do("wait 11");
        Assert.Equal(0, food.AttackBuff);
        Assert.Equal(8, food.DefenceBuff);
        Shows(play, "Canvas/Buffs/Buff(Clone)/Icon", "[buff_defence]");
    }

    [Fact]
    public void SprintingDrainsEnergyAndWalkingRefillsItUpToWhatFoodAllows()
    {
        using var play = new Play().NewGame();
        play.One<food>().Food1 = 50;
        // The energy cap follows food: with food set to 50, the text ends in /49 after 10 seconds
        // of sprinting.
        play.Do("hold LeftShift", "wait 10");
        Shows(play, "Canvas/Energy/Text", "\"ENERGY40/49\"");
        play.Do("release LeftShift", "wait 15");
        // While walking refills energy, the bar stays visible at 15 seconds and is hidden by 21.
        Assert.NotNull(play.Shown("Canvas/Energy"));
        play.Do("wait 6");
        Assert.Null(play.Shown("Canvas/Energy"));

        // Berries: +10 food and a +20 energy buff raise the energy walking refills to.
        play.Do("goto World/Items/Berries(Clone)", "key E", "key Alpha1", "key Mouse0", "wait 1");
        Shows(play, "Canvas/Buffs/Buff(Clone)/Icon", "[buff_energy]");
        Assert.EndsWith("/78\"", play.Shown("Canvas/Energy/Text"));
    }

    [Fact]
    public void PerksChangeTheEnergyRatesAndEmptyEnergyStopsTheSprintUntilSomeComesBack()
    {
        using var play = new Play().NewGame();
        FirstPersonController player = play.One<FirstPersonController>();
        // Two points activate both energy perks. With them, 10 seconds of sprinting only brings
        // energy down to 95 of 99, and 3 seconds of walking brings it back to 98.
        play.One<LevelSystem>().NonActivePoints = 2;
        play.Do("key P", "click Canvas/Perks/Panel/List/Stamina", "click Canvas/Perks/Panel/Activate",
            "click Canvas/Perks/Panel/List/Endurance", "click Canvas/Perks/Panel/Activate", "key P");
        play.Do("hold LeftShift", "wait 10");
        Shows(play, "Canvas/Energy/Text", "\"ENERGY95/99\"");
        play.Do("release LeftShift", "wait 3");
        Shows(play, "Canvas/Energy/Text", "\"ENERGY98/99\"");

        // Shift stays held through both waits. Once energy is empty, NoEnergy forces the
        // controller back to walking, and 10 seconds later enough energy has returned to clear
        // NoEnergy.
        play.Do("hold LeftShift", "wait 197");
        Assert.True(player.NoEnergy);
        Assert.True(player.m_IsWalking);
        play.Do("wait 10");
        Assert.False(player.NoEnergy);
    }

    [Fact]
    public void LocationsAndTheCampfireSetTheTemperatureWithWarningsAndTint()
    {
        using var play = new Play().NewGame();
        // Each goto is followed by a wait so the shown temperature can reach the location's value.
        // The Forest gives 7°, the cold icon and a blue tint.
        play.Do("goto World/Locations/Forest", "wait 4");
        Shows(play, "Canvas/Temperature/Value", "\"7°\"");
        Shows(play, "Canvas/Temperature/Warning/Icon", "[temp_cold]");
        // StartsWith checks only the red, green and blue of the tint, leaving its alpha free.
        Assert.StartsWith("Canvas/Tint: [tint] RGBA(0.000, 0.600, 1.000", play.Shown("Canvas/Tint"));
        // The Snowfield gives -7°, the freezing icon and the frost overlay. Its campfire raises
        // this to 12° and clears both, and the Meadow gives 17°.
        play.Do("goto World/Locations/Snowfield", "wait 4");
        Shows(play, "Canvas/Temperature/Value", "\"-7°\"");
        Shows(play, "Canvas/Temperature/Warning/Icon", "[temp_freezing]");
        Assert.StartsWith("Canvas/Frost: [frost]", play.Shown("Canvas/Frost"));
        play.Do("goto World/Locations/Snowfield/Campfire", "wait 2");
        Shows(play, "Canvas/Temperature/Value", "\"12°\"");
        Assert.Null(play.Shown("Canvas/Temperature/Warning/Icon"));
        Assert.Null(play.Shown("Canvas/Frost"));
        play.Do("goto World/Locations/Meadow", "wait 2");
        Shows(play, "Canvas/Temperature/Value", "\"17°\"");
    }

    [Fact]
    public void TemperatureBandsSlowTheWalkAndHurtAndArmourMovesTheLimits()
    {
        using var play = new Play().NewGame();
        food food = play.One<food>();
        Temperature temperature = play.One<Temperature>();
        // Walking speed drops with each colder band: 5 m in one second at the start, 4 in the
        // Forest and 3 in the Snowfield. Only the Snowfield also costs health, 1 point in 4
        // seconds.
        Assert.Equal(5, Walk(play), 0);
        play.Do("goto World/Locations/Forest", "wait 4");
        Assert.Equal(4, Walk(play), 0);
        Assert.Equal(100, food.Health);
        play.Do("goto World/Locations/Snowfield", "wait 4");
        Assert.Equal(3, Walk(play), 0);
        float health = food.Health;
        play.Do("wait 4");
        Assert.Equal(health - 1, food.Health, 2);

        // Lowering the lower limit by 20, from 10 to -10, makes the Snowfield comfortable. The
        // normal icon comes back, the speed returns to 5 and health stops falling.
        temperature.addMinTemperature(-20);
        play.Do("wait 4");
        Shows(play, "Canvas/Temperature/Min", "\"-10°\"");
        Shows(play, "Canvas/Temperature/Icon", "[temp_normal]");
        Assert.Equal(5, Walk(play), 0);
        health = food.Health;
        play.Do("wait 4");
        Assert.Equal(health, food.Health);

        // Lowering the upper limit by 20 and warming by 20 pushes the temperature over the new
        // limit. That shows the burning warning and the heat image in the Frost overlay.
        temperature.addMaxTemperature(-20);
        temperature.ChangeTemperature(20);
        play.Do("wait 4");
        Shows(play, "Canvas/Temperature/Warning/Icon", "[temp_burning]");
        Assert.StartsWith("Canvas/Frost: [heat]", play.Shown("Canvas/Frost"));
    }

    [Fact]
    public void TimeRunsAndMovesTheSunMoonStarsFogAndSkyAndTheDayCurveCoolsTheNight()
    {
        using var play = new Play().NewGame();
        DayCicle day = play.One<DayCicle>();
        Light sun = play.Get<Light>("World/Sun"), moon = play.Get<Light>("World/Moon");
        float start = day.TimeOfDay;
        // At the start it is day: the clock moves forward, the sun is lit and points downward, the
        // moon is off and the stars are hidden.
        play.Do("wait 3");
        Assert.True(day.TimeOfDay > start);
        Assert.True(sun.intensity > 0.5f);
        Assert.Equal(0, moon.intensity);
        Assert.True(sun.transform.forward.y < 0);
        Assert.False(play.Find("World/Stars").activeSelf);

        // The time command jumps the clock to night, and the 10-second wait gives the lights, fog
        // and skybox time to reach their night values.
        play.Console("time night");
        play.Do("wait 10");
        Assert.False(day.Day);
        Assert.True(play.Find("World/Stars").activeSelf);
        Assert.True(sun.intensity <= 0);
        Assert.True(moon.intensity > 0);
        Assert.True(sun.transform.forward.y > 0);
        Assert.Equal(new Color(0.05f, 0.05f, 0.1f), RenderSettings.fogColor);
        Assert.True(RenderSettings.skybox.GetColor("_Zenith_Color").b < 0.15f);
        // The day curve changes the temperature with the time: 11° at night and 19° in the day.
        Shows(play, "Canvas/Temperature/Value", "\"11°\"");

        play.Console("time day");
        play.Do("wait 10");
        Assert.True(day.Day);
        Assert.False(play.Find("World/Stars").activeSelf);
        Assert.True(RenderSettings.skybox.GetColor("_Zenith_Color").b > 0.9f);
        Shows(play, "Canvas/Temperature/Value", "\"19°\"");
    }

    [Fact]
    public void TheWorldSoundFollowsDayNightRainAndLocation()
    {
        using var play = new Play().NewGame();
        AudioSource sound = play.Get<AudioSource>("Managers/DayNight");
        // The clip depends on place, time and weather: birds at the start by day, forest in the
        // Forest, owls there at night, and rain whenever it rains.
        play.Do("wait 6");
        Assert.Equal("birds", sound.clip.name);
        play.Do("goto World/Locations/Forest", "wait 6");
        Assert.Equal("forest", sound.clip.name);
        play.Console("time night");
        play.Console("weather sun");
        play.Do("wait 6");
        Assert.Equal("owls", sound.clip.name);
        play.Console("weather rain");
        play.Do("wait 6");
        Assert.Equal("rain", sound.clip.name);
        Assert.True(play.Find("World/Rain").activeSelf);
        // The move to the Meadow comes before the weather turns clear, so at night without rain
        // the clip becomes crickets.
        play.Do("goto World/Locations/Meadow");
        play.Console("weather sun");
        play.Do("wait 6");
        Assert.Equal("crickets", sound.clip.name);
    }

    [Fact]
    public void TheWeatherIsPickedAtDuskAndAtDawn()
    {
        using var play = new Play().NewGame();
        Weather weather = play.One<Weather>();
        // With RainChance at 100, the weather picked at dusk must be rain.
        Set(weather, "RainChance", 100);
        play.Console("time sunset");
        // 14 seconds after sunset there is no rain yet; the next 2 seconds pass the moment the
        // weather is picked.
        play.Do("wait 14");
        Assert.False(play.Find("World/Rain").activeSelf);
        play.Do("wait 2");
        Assert.True(play.One<DayCicle>().IsRain);
        Assert.True(play.Find("World/Rain").activeSelf);

        // For the dawn pick, rain is ruled out and cloud is certain, so the fog takes the cloudy
        // density and colour checked below.
        Set(weather, "RainChance", 0);
        Set(weather, "CloudyChance", 100);
        play.Console("time morning");
        play.Do("wait 1");
        Assert.False(play.One<DayCicle>().IsRain);
        Assert.Equal(0.02f, RenderSettings.fogDensity);
        Assert.Equal(new Color(0.6f, 0.6f, 0.65f), RenderSettings.fogColor);
    }

    [Fact]
    public void AQuestFromADialogueIsTrackedInTheJournalAndClaimedForItsRewards()
    {
        using var play = new Play().NewGame();
        // Taking the Hunter's quest closes the dialogue and puts a waypoint marker 19 m away.
        play.Talk("Hunter", 0, 0);
        Assert.Null(play.Shown("Canvas/Dialogue/Panel/Name"));
        Shows(play, "Canvas/Waypoint/Marker/Distance", "\"19m\"");
        play.Do("key J");
        Shows(play, "Canvas/Quests/Journal/List/Quest(Clone)/Name", "\"Meat for the winter\"");
        play.Do("click Canvas/Quests/Journal/List/0");
        // The quest needs a talk with Smith and two items, which a Carrot can also count towards,
        // and it rewards a bow.
        Shows(play, "Canvas/Quests/Details/Needs/Talk(Clone)/Count", "\"Smith:0/1\"");
        Assert.Contains("Canvas/Quests/Details/Needs/Need(Clone)/Count: \"COUNT:0/2\"", play.Screen());
        Assert.Contains("Canvas/Quests/Details/Needs/Need(Clone)/Name: \"OR Carrot\"", play.Screen());
        Assert.Contains("Canvas/Quests/Details/Rewards/Reward(Clone): [bow]", play.Screen());

        // Complete with needs unmet claims nothing: the details stay open and gold stays 0.
        play.Do("click Canvas/Quests/Details/Complete");
        Assert.NotNull(play.Shown("Canvas/Quests/Details/Name"));
        Shows(play, "Canvas/Gold/Amount", "\"0\"");
        // After the meat is picked up, the waypoint points back to Hunter.
        play.Do("click Canvas/Quests/Details/Close", "goto World/Items/Meat(Clone)", "key E", "wait 1");
        WaypointManager waypoints = play.One<WaypointManager>();
        Assert.Equal("Hunter", waypoints.waypoints[waypoints.WaypointIndex].name);
        play.Talk("Smith", 1);
        OpenQuest(play, 0);
        Shows(play, "Canvas/Quests/Details/Needs/Talk(Clone)/State", "[quest_done]");
        Assert.Contains("Canvas/Quests/Details/Needs/Need(Clone)/Count: \"COUNT:2/2\"", play.Screen());

        // The claim takes the meat out of slot 1 and gives 40 gold, the bow in slot 2 and 60 exp.
        // It also removes the quest from the journal and the waypoint and changes Hunter's next
        // message.
        play.Do("click Canvas/Quests/Details/Complete", "wait 0.5");
        Assert.Null(play.Shown("Canvas/Quests/Details/Name"));
        Assert.Null(play.Shown("Canvas/Waypoint/Marker"));
        Shows(play, "Canvas/Gold/Amount", "\"40\"");
        Assert.Null(play.Shown("Canvas/Hotbar/Slots/Slot1/Icon"));
        Shows(play, "Canvas/Hotbar/Slots/Slot2/Icon", "[bow]");
        Shows(play, "Canvas/Level/ExpAdd/Text", "\"EXP+60\"");
        play.Do("key J");
        Assert.Null(play.Shown("Canvas/Quests/Journal/List/Quest(Clone)/Name"));
        play.Do("key J");
        play.Talk("Hunter", 0);
        Shows(play, "Canvas/Dialogue/Panel/Message", "\"Thank you, friend. Take my old bow.\"");
    }

    [Fact]
    public void QuestItemsCountWithTheirOtherIdsAndTheClaimTakesOnlyWhatIsNeededUnlessReturned()
    {
        using var play = new Play().NewGame();
        play.Talk("Hunter", 0, 0);
        play.Talk("Smith", 1);
        quest meat = play.Find("Managers/Quests/List/Meat for the winter").GetComponent<quest>();
        // One of item 7 does not meet the item need, while two of item 20 do.
        play.Console("additem 7");
        Assert.False(meat.QuestsItem[0].Accepted);
        play.Console("additem 20");
        play.Console("additem 20");
        Assert.True(meat.QuestsItem[0].Accepted);
        OpenQuest(play, 0);
        // Each need counts on its own, so one shows 1/2 and the other 2/2.
        Assert.Contains("Canvas/Quests/Details/Needs/Need(Clone)/Count: \"COUNT:1/2\"", play.Screen());
        Assert.Contains("Canvas/Quests/Details/Needs/Need(Clone)/Count: \"COUNT:2/2\"", play.Screen());
        // The claim takes only what is needed: slot 0 is emptied and one Carrot is left in slot 1.
        play.Do("click Canvas/Quests/Details/Complete");
        Inventory inventory = play.One<Inventory>();
        Assert.Equal(0, inventory.item[0].id);
        Assert.Equal(GameScene.Carrot, inventory.item[1].id);
        Assert.Equal(1, inventory.item[1].countItem);

        play.Talk("Smith", 0, 0);
        // With ReturnItems set, the claim gives 60 gold and leaves the 3 Wood in slot 0.
        play.Find("Managers/Quests/List/Fuel for the forge").GetComponent<quest>().ReturnItems = true;
        play.Do("goto World/Items/Wood(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E");
        OpenQuest(play, 0).Do("click Canvas/Quests/Details/Complete");
        Assert.Equal(60, inventory.money);
        Assert.Equal((GameScene.Wood, 3), (inventory.item[0].id, inventory.item[0].countItem));
    }

    [Fact]
    public void TheActiveQuestPicksTheWaypointAndItsNeedsMoveItOn()
    {
        using var play = new Play().NewGame();
        play.Talk("Hunter", 0, 0);
        play.Talk("Smith", 0, 0);
        WaypointManager waypoints = play.One<WaypointManager>();
        // Before any quest is made active, the waypoint is at Woodpile. Making entry 0 active
        // moves it to Hunting and dims the other entry's Active image to alpha 0.5.
        Assert.Equal("Woodpile", waypoints.waypoints[waypoints.WaypointIndex].name);
        play.Do("key J", "click Canvas/Quests/Journal/List/0/Active");
        Assert.Equal("Hunting", waypoints.waypoints[waypoints.WaypointIndex].name);
        Assert.Equal(0.5f, play.Get<Image>("Canvas/Quests/Journal/List/1/Active").color.a);
        // The needs of a quest that is not the active one leave the waypoint alone.
        play.Do("key J", "goto World/Items/Meat(Clone)", "key E");
        Assert.Equal("Hunter", waypoints.waypoints[waypoints.WaypointIndex].name);
        // Once entry 1 is active again, its needs move the waypoint on: Woodpile after the wood,
        // then Smith, 17 m away, after the stone.
        play.Do("key J", "click Canvas/Quests/Journal/List/1/Active", "key J");
        play.Do("goto World/Items/Wood(Clone)", "key E");
        Assert.Equal("Woodpile", waypoints.waypoints[waypoints.WaypointIndex].name);
        play.Do("goto World/Items/Stone(Clone)", "key E", "wait 1");
        Assert.Equal("Smith", waypoints.waypoints[waypoints.WaypointIndex].name);
        Shows(play, "Canvas/Waypoint/Marker/Distance", "\"17m\"");

        // COMPLETE claims only the quest shown, and only while its needs are met; the shown cells keep its own state.
        OpenQuest(play, 1).Do("click Canvas/Quests/Details/Close");
        OpenQuest(play, 0).Do("click Canvas/Quests/Details/Complete");
        Shows(play, "Canvas/Quests/Details/Needs/Talk(Clone)/State", "[quest_progress]");
        // Dropping slot 2 through the inventory's context panel makes entry 1's needs unmet again.
        // Its Complete then pays nothing and both quests stay.
        play.Do("click Canvas/Quests/Details/Close", "key Tab", "rclick Canvas/Inventory/Slots/Slot2", "click Canvas/AnswerPanel/Drop", "key Tab");
        OpenQuest(play, 1).Do("click Canvas/Quests/Details/Complete");
        Shows(play, "Canvas/Gold/Amount", "\"0\"");
        Assert.Equal(2, play.One<QuestsManager>().Quests.Count);
    }

    [Fact]
    public void ADialogueTypesItsMessageOutAndItsAnswersLeadOnCloseOrAreGreyed()
    {
        using var play = new Play().NewGame();
        play.Do("goto World/NPCs/Smith");
        Shows(play, "Canvas/UsePrompt/Name", "\"Smith\"");
        play.Do("key F");
        Shows(play, "Canvas/Dialogue/Panel/Name", "\"Smith\"");
        // The message types out letter by letter: only the first letter right after opening, and
        // the full line a second later.
        Shows(play, "Canvas/Dialogue/Panel/Message", "\"W\"");
        play.Do("wait 1");
        Shows(play, "Canvas/Dialogue/Panel/Message", "\"Welcome to my forge.\"");
        Assert.Equal("Any work for me?", Answer(play, 0));
        play.Do("click Canvas/Dialogue/Panel/Answers/0", "wait 3");
        Assert.Equal("Maybe later", Answer(play, 1));
        play.Do("click Canvas/Dialogue/Panel/Answers/1");
        Assert.Null(play.Shown("Canvas/Dialogue/Panel/Name"));

        play.Talk("Smith", 0, 0);
        Assert.Equal("Fuel for the forge", play.One<QuestsManager>().Quests[0].QuestName);
        play.Talk("Smith", 0);
        Shows(play, "Canvas/Dialogue/Panel/Message", "\"The forge is cold without the logs.\"");
        // An answer whose condition is unmet is drawn at alpha 0.5, and clicking it leaves the
        // dialogue open.
        Shows(play, "Canvas/Dialogue/Panel/Answers/Answer(Clone)", "[answer] RGBA(1.000, 1.000, 1.000, 0.500)");
        play.Do("click Canvas/Dialogue/Panel/Answers/0");
        Assert.NotNull(play.Shown("Canvas/Dialogue/Panel/Name"));
        // Escape closes the dialogue without opening the pause panel.
        play.Do("key Escape");
        Assert.Null(play.Shown("Canvas/Dialogue/Panel/Name"));
        Assert.False(play.Find("Canvas/Pause/Panel").activeSelf);
    }

    [Fact]
    public void ADialogueChangedByAQuestEventComesBackFromTheSave()
    {
        string data;
        // The first session takes the quest in a named game and quits. Its data folder is kept so
        // the next Play can open the save.
        using (var play = new Play().NewGame("kept"))
        {
            data = play.Data;
            play.Talk("Hunter", 0, 0);
            play.Do("quit");
        }
        using (var play = new Play(data))
        {
            // Loading the save brings back both Hunter's quest-changed message and Smith's added
            // answer.
            play.Do("click Canvas/Main/Saves", "click Canvas/Saves/List/0", "click Canvas/Saves/Load", "wait 1");
            play.Talk("Hunter", 0);
            Shows(play, "Canvas/Dialogue/Panel/Message", "\"Did you bring the meat? Your journal (J) shows what is missing.\"");
            play.Do("key Escape");
            play.Talk("Smith");
            Assert.Equal("The hunter sent me", Answer(play, 1));
            play.Do("click Canvas/Dialogue/Panel/Answers/1");
            Assert.Null(play.Shown("Canvas/Dialogue/Panel/Name"));
            Assert.True(play.One<QuestsManager>().Quests[0].QuestsTalk[0].Accepted);
            play.Get<dialogue>("Managers/Dialogues/Hunter").Save = false;
            play.Do("quit");
        }
        // A dialogue that is not saved leaves out its entry, and the ones after it still come back to their own dialogue.
        using (var play = new Play(data))
        {
            play.Do("click Canvas/Main/Saves", "click Canvas/Saves/List/0", "click Canvas/Saves/Load");
            play.Get<dialogue>("Managers/Dialogues/Hunter").Save = false;
            play.Do("wait 1").Talk("Smith");
            Assert.Equal("The hunter sent me", Answer(play, 1));
        }
    }

    [Fact]
    public void QuestExpLevelsUpAndTheNewPointActivatesAPerk()
    {
        using var play = new Play().NewGame();
        play.Talk("Smith", 0, 0);
        play.Do("goto World/Items/Wood(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E");
        // Smith's quest gives enough exp to reach level 2. The new point then activates Strength:
        // unused points go from 1 to 0, the icon lights up and ATK:5 shows.
        OpenQuest(play, 0).Do("click Canvas/Quests/Details/Complete");
        Shows(play, "Canvas/Level/Level", "\"lvl - 2\"");
        play.Do("key P", "click Canvas/Perks/Panel/List/Strength");
        Shows(play, "Canvas/Perks/Panel/Name", "\"Strength\"");
        Shows(play, "Canvas/Perks/Panel/Points", "\"Unused points:1\"");
        play.Do("click Canvas/Perks/Panel/Activate");
        Shows(play, "Canvas/Perks/Panel/Points", "\"Unused points:0\"");
        Shows(play, "Canvas/Perks/Panel/List/Strength/Icon", "[perk_attack]");
        play.Do("key P", "key Tab");
        Shows(play, "Canvas/Inventory/Stats/Attack", "\"ATK:5\"");
    }

    [Fact]
    public void PerksNeedPointsAndTheirNeededPerkReachTheirBuffsAndResetGivesThePointsBack()
    {
        using var play = new Play().NewGame();
        Statistic stats = play.One<Statistic>();
        play.One<LevelSystem>().NonActivePoints = 6;
        play.Do("key P");
        // Six points are spent over seven clicks. Stamina ends up not active: its icon stays at
        // alpha 0.5 and EnergyRecoveryBuff stays 0.
        foreach (string perk in new[] { "Vitality", "Strength", "Lumberjack", "Toughness", "Agility", "Vitality", "Stamina" })
            play.Do("click Canvas/Perks/Panel/List/" + perk, "click Canvas/Perks/Panel/Activate");
        Shows(play, "Canvas/Perks/Panel/Points", "\"Unused points:0\"");
        Shows(play, "Canvas/Perks/Panel/List/Stamina/Icon", "[perk_recovery] RGBA(1.000, 1.000, 1.000, 0.500)");
        // The perks' totals: attack 5, axe attack 5, defence 3, speed 1.25 and health 20, which
        // the inventory shows as HP:120 and DEF:3.
        Assert.Equal((5f, 5f, 3f, 1.25f, 20f, 0f), (stats.AttackBuff, stats.AxeAttackBuff, stats.DefenceBuff, stats.SpeedBuff, stats.HpBuff, stats.EnergyRecoveryBuff));
        play.Do("key P", "key Tab");
        Shows(play, "Canvas/Inventory/Stats/Hp", "\"HP:120\"");
        Shows(play, "Canvas/Inventory/Stats/Defence", "\"DEF:3\"");

        // Reset gives back all 6 points and returns the buffs to their base values, with speed at
        // 1 rather than 0.
        play.Do("key Tab", "key P", "click Canvas/Perks/Panel/Reset");
        Shows(play, "Canvas/Perks/Panel/Points", "\"Unused points:6\"");
        Assert.Equal((0f, 0f, 1f, 0f), (stats.AttackBuff, stats.DefenceBuff, stats.SpeedBuff, stats.HpBuff));
    }
}
