/*
 * Builds the survival content of the scene at edit time: two edible hand items, three walk-in
 * zones that set temperature and ambient sounds plus a campfire heat source, the perk tree with
 * its panel, the quest journal, the dialogue panel, and two NPCs whose dialogues and quests are
 * chained together. BuildSurvival runs the parts in turn, and they fill shared members of the
 * partial class such as Stats, Quests and Dialogues, with Canvas, Prefabs and World as parents.
 * Behaviour is wired with UnityEventTools persistent listeners, so it is stored on the built
 * objects and runs in the order added. Quest and message ids come from child counts, so creation
 * order fixes them.
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static Kit;

// The food in hand, the locations' temperature and sounds, the perks, the quests, the NPCs and their dialogues.
public partial class GameScene
{
    /// <summary>
    /// Food comes first, then the zones, perks and the two panels, and BuildNpcs comes last, after
    /// the quest and dialogue UI have been hooked to the same Quests and Dialogues managers whose
    /// children it creates.
    /// </summary>
    partial void BuildSurvival()
    {
        // The two numbers after the item id are health and food restored, and the buff struct is
        // handed whole to the foodItem. Meat restores more of both (20 and 30) than berries (5 and
        // 10), and it buffs defence where berries buff max energy.
        FoodInHand("Meat", Meat, 20, 30, new buffs { buffType = FoodBuffs.DefenceBuff, BuffLvl = 1, Value = 5, useTime = 30 });
        FoodInHand("Berries", Berries, 5, 10, new buffs { buffType = FoodBuffs.MaxEnergyBuff, BuffLvl = 1, Value = 20, useTime = 60 });

        Transform places = Obj("Locations", World.transform).transform;
        // Zones are 16 m deep along z and centred at -30, -50 and -70. Meadow spans z -38 to -22,
        // Forest -58 to -42 and Snowfield -78 to -62, leaving 4 m gaps between them. Temperature
        // drops 20, 10, -5 going outward.
        Location(places, "Meadow", -30, 20, "birds", "crickets");
        Location(places, "Forest", -50, 10, "forest", "owls");
        GameObject snow = Location(places, "Snowfield", -70, -5, "wind", "wind_night");
        GameObject campfire = Add<SphereCollider>("Campfire", snow.transform, c => { c.isTrigger = true; c.radius = 3; }).gameObject;
        // This is set in world space after creation. x 6 and z -70 put the 3 m sphere inside the
        // Snowfield box, which spans x -8 to 8, so the coldest zone holds the only heat source
        // built here.
        campfire.transform.position = new Vector3(6, 1, -70);
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this trigger,
        // as they do through the zones.
        campfire.layer = 2;
        Add<TemperatureBuffer>(campfire, b => b.TemperatureAdd = 20);

        BuildPerks();
        BuildQuestUI();
        BuildDialogueUI();
        BuildNpcs();
    }

    // A food's hand object: Mouse0 eats the one in hand.
    void FoodInHand(string name, int itemId, int hp, int food, buffs buff)
    {
        Add<foodItem>(HandObject(name, itemId), f => { f.id = itemId; f.EatClip = Clip("eat"); f.HpPlus = hp; f.FoodPlus = food; f.FoodBuff = buff; });
    }

    // A location: entering its trigger sets the location temperature and the world's day and night sounds.
    static GameObject Location(Transform parent, string name, float z, int temperature, string day, string night)
    {
        // The trigger box is 16 x 6 x 16, and centring it at y 3 below makes it span y 0 to 6, so
        // its floor sits at ground level. Add returns the collider, hence .gameObject.
        GameObject area = Add<BoxCollider>(name, parent, c => { c.isTrigger = true; c.size = new Vector3(16, 6, 16); }).gameObject;
        area.transform.position = new Vector3(0, 3, z);
        area.layer = 2;
        Add<TemperatureArea>(area, t => t.Temperature = temperature);
        Add<SoundsTrigger>(area, s => s.sounds = new LocationSounds { DaySound = Clip(day), NightSound = Clip(night) });
        return area;
    }

    void BuildPerks()
    {
        GameObject root = Obj("Perks", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        Transform list = Obj("List", panel.transform).transform;
        // NeedPerk -1 marks a perk with no prerequisite; any other value is another perk's id, and
        // ids equal array indexes. The chains are Strength to Lumberjack and Agility, Toughness to
        // Vitality, and Stamina to Endurance. Only Vitality sets cost (2); the rest keep Perk's
        // default.
        Stats.Perks = new[]
        {
            new Perk { id = 0, PerkName = "Strength", PerkDescription = "+5 attack", Class = PerkClass.Attack, ValueBoost = 5, NeedPerk = -1 },
            new Perk { id = 1, PerkName = "Lumberjack", PerkDescription = "+5 axe attack", Class = PerkClass.AxeAttack, ValueBoost = 5, NeedPerk = 0 },
            new Perk { id = 2, PerkName = "Toughness", PerkDescription = "+3 defence", Class = PerkClass.Defence, ValueBoost = 3, NeedPerk = -1 },
            new Perk { id = 3, PerkName = "Agility", PerkDescription = "Faster swings", Class = PerkClass.Speed, ValueBoost = 0.25f, NeedPerk = 0 },
            new Perk { id = 4, PerkName = "Stamina", PerkDescription = "Energy comes back faster", Class = PerkClass.EnergyRecovery, ValueBoost = 0.5f, NeedPerk = -1 },
            new Perk { id = 5, PerkName = "Endurance", PerkDescription = "Sprinting tires less", Class = PerkClass.Energyspending, ValueBoost = 0.5f, NeedPerk = 4 },
            new Perk { id = 6, PerkName = "Vitality", PerkDescription = "+20 health", Class = PerkClass.Health, ValueBoost = 20, NeedPerk = 2, cost = 2 },
        };
        foreach (Perk perk in Stats.Perks) Image("Icon", Obj(perk.PerkName, list).transform);
        StatisticUI ui = Add<StatisticUI>(root, u => { u.StatisticPanel = panel; u.PerksParent = list; });
        // StatisticUI and Stats point at each other. This line links the UI to Stats, and the Set
        // below the sprites links Stats back to the UI.
        Set(ui, "statistic", Stats);
        Set(ui, "PerkNameText", Tmp("Name", panel.transform));
        Set(ui, "PerkDesctiptionText", Tmp("Description", panel.transform));
        Set(ui, "PerkNeedPointsText", Tmp("Cost", panel.transform));
        Set(ui, "UnusedPointsText", Tmp("Points", panel.transform));
        Set(ui, "AttackSprite", Sprite("perk_attack"));
        Set(ui, "DefenceSprite", Sprite("perk_defence"));
        Set(ui, "SpeedSprite", Sprite("perk_speed"));
        Set(ui, "EnergyRecoverySprite", Sprite("perk_recovery"));
        Set(ui, "EnergySpendingSprite", Sprite("perk_spending"));
        Set(ui, "MaxHealthSprite", Sprite("perk_health"));
        Set(ui, "OpenKey", KeyCode.P);
        Set(Stats, "statisticUI", ui);
        Button("Activate", panel.transform, "ACTIVATE", Stats.ActivePerk);
        Button("Reset", panel.transform, "RESET", Stats.ResetPerks);
    }

    // A need or reward cell: icon, name, count, state, as QuestUI reads them by index.
    GameObject QuestCell(string name, string label)
    {
        // Need and talk templates go under Prefabs with children Icon, Name, Count, State at
        // indexes 0 to 3. Adding or reordering children shifts those indexes. The only difference
        // between the two templates is the label: empty for item needs, TALK TO for talk needs.
        GameObject cell = Obj(name, Prefabs.transform);
        Image("Icon", cell.transform);
        Text("Name", cell.transform, label);
        Text("Count", cell.transform);
        Image("State", cell.transform, "quest_progress");
        return cell;
    }

    void BuildQuestUI()
    {
        GameObject root = Obj("Quests", Canvas.transform);
        GameObject journal = Obj("Journal", root.transform, false);
        Text("Title", journal.transform, "JOURNAL");
        GameObject details = Obj("Details", root.transform, false);
        GameObject listCell = Obj("Quest", Prefabs.transform);
        Image("Image", listCell.transform);
        Text("Name", listCell.transform);
        Text("Description", listCell.transform);
        Image("Active", listCell.transform, "quest_active");
        GameObject reward = Image("Reward", Prefabs.transform).gameObject;
        Text("Count", reward.transform);
        QuestUI ui = Add<QuestUI>(root, u =>
        {
            u.QuestManager = Quests;
            u.QuestPanel = journal;
            u.QuestParentMenu = Obj("List", journal.transform).transform;
            u.QuestCell = listCell;
            u.QuestMenu = details;
            u.QuestImage = Image("Image", details.transform);
            u.QuestName = Text("Name", details.transform);
            u.QuestDesc = Text("Description", details.transform);
            u.QuestsParent = Obj("Needs", details.transform).transform;
            u.RewardParent = Obj("Rewards", details.transform).transform;
            u.QuestItemPrefab = QuestCell("Need", "");
            u.QuestTalkPrefab = QuestCell("Talk", "TALK TO");
            u.RewardPrefab = reward;
            u.GoldSprite = Sprite("gold");
            u.ExpSprite = Sprite("exp");
            u.TalkSprite = Sprite("talk");
            u.CompleteSprite = Sprite("quest_done");
            u.progessSprite = Sprite("quest_progress");
        });
        // Pressing COMPLETE checks the needs first (the button turns interactable when they are met); its click claims.
        UnityEngine.UI.Button complete = Button("Complete", details.transform, "COMPLETE", ui.CloseQuestMenu);
        var check = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        // The true is stored with the listener and passed to CheckQuests on every press. The
        // EventTrigger sits on the button's own object, so one press feeds both it and the Button.
        UnityEventTools.AddBoolPersistentListener(check.callback, Quests.CheckQuests, true);
        Add<EventTrigger>(complete.gameObject).triggers.Add(check);
        ui.CompleteButton = complete.gameObject;
        // The details CLOSE gets two actions: CloseQuest from the helper and CloseQuestMenu, added
        // here as a persistent listener. The journal's CLOSE below runs only CloseQuestMenu.
        UnityEventTools.AddPersistentListener(Button("Close", details.transform, "CLOSE", ui.CloseQuest).onClick, ui.CloseQuestMenu);
        Button("Close", journal.transform, "CLOSE", ui.CloseQuestMenu);
    }

    void BuildDialogueUI()
    {
        GameObject panel = Obj("Panel", Obj("Dialogue", Canvas.transform).transform, false);
        GameObject answer = Image("Answer", Prefabs.transform, "answer").gameObject;
        Text("Text", answer.transform);
        Dialogues.DialoguePanel = panel;
        Dialogues.nameText = Text("Name", panel.transform);
        Dialogues.dialogueText = Text("Message", panel.transform);
        Dialogues.ButtonParent = Obj("Answers", panel.transform).transform;
        Dialogues.ButtonPrefab = answer;
    }

    // A dialogue under the dialogue manager (DialogsData finds them there); an answer with an event runs it, one
    // without leads to NextDialog at its index.
    dialogue Dialogue(string name, string message, string[] answers, bool[] events)
    {
        return Add<dialogue>(name, Dialogues.transform, d =>
        {
            d.Name = name;
            d.Message = message;
            d.Answers = answers;
            d.EnableEvents = true;
            d.ActivedEvents = events;
            // Events gets one empty UnityEvent per answer, so Events[i] and ActivedEvents[i] both
            // belong to Answers[i]. Listeners are added to them later in BuildNpcs.
            d.Events = Events(answers.Length);
        });
    }

    // A message of a dialogue: a child of it, its id its child index. With no next message and noDialogs false its
    // answers are greyed.
    DialogMessage Message(dialogue owner, string message, string[] answers, bool[] events, bool noDialogs)
    {
        return Add<DialogMessage>("Message", owner.transform, m =>
        {
            // The count is taken after the message joins its owner, hence the minus one. The
            // hunter's ask, waiting and thanks get 0, 1 and 2. The smith's work and busy get 1 and
            // 2, because the Saved object is the smith's first child.
            m.iddialog = owner.transform.childCount - 1;
            m.Message = message;
            m.Answers = answers;
            m.ActivedEvents = events;
            m.Events = Events(answers.Length);
            m.NoDialogs = noDialogs;
            m.UpDialogue = owner;
        });
    }

    static List<UnityEvent> Events(int count)
    {
        // Each answer gets its own UnityEvent instance, so a listener added at one index never
        // fires for another. A count of 0 gives an empty list.
        var events = new List<UnityEvent>();
        for (int i = 0; i < count; i++) events.Add(new UnityEvent());
        return events;
    }

    // Makes answer `answer` of the dialogue lead to `next`, as the dialogue's own methods do it at play time.
    static void Lead(UnityEvent e, dialogue talk, int answer, DialogMessage next)
    {
        // Persistent listeners run in the order added. The answer id is selected first; then that
        // answer is deleted and `next` is added, each call getting the argument stored with it.
        UnityEventTools.AddIntPersistentListener(e, talk.SelectAnswerID, answer);
        UnityEventTools.AddIntPersistentListener(e, talk.DeleteDialog, answer);
        UnityEventTools.AddObjectPersistentListener(e, talk.AddDialog, next);
    }

    static waypoint Waypoint(string name, Transform parent, Vector3 at)
    {
        return Add<waypoint>(Obj(name, parent, at));
    }

    static QuestItem QuestNeed(int id, int count, params int[] otherIds)
    {
        // This is an in-memory ScriptableObject; nothing here saves it as an asset, and it is
        // reached only through the quest's QuestsItem list.
        QuestItem need = ScriptableObject.CreateInstance<QuestItem>();
        need.IdNeed = id;
        need.CountNeed = count;
        need.AnotherIdNeed = otherIds;
        // Every need points at waypoint index 1. Both quests list the gathering spot first and the
        // NPC's spot second (hunting then hunterAt, woodpile then smithAt), so index 1 is where
        // the items are handed in.
        need.WayPointIndex = 1;
        return need;
    }

    quest Quest(string name, string description, List<QuestTalk> talks, List<QuestItem> items, List<waypoint> points, Item[] rewards, int money, int exp)
    {
        return Add<quest>(name, Quests.QuestsParent, q =>
        {
            // The id comes from the child count after adding, so ids follow creation order under
            // QuestsParent: the meat quest gets one less than the wood quest.
            q.QuestID = Quests.QuestsParent.childCount - 1;
            q.QuestName = name;
            q.QuestDesc = description;
            q.Image = Sprite("quest");
            q.QuestsTalk = talks;
            q.QuestsItem = items;
            q.ItemWayPoint = new bool[points.Count];
            q.RewardItem = rewards;
            q.RewardMoney = money;
            q.RewardExp = exp;
            Set(q, "wayPoints", points);
        });
    }

    void BuildNpcs()
    {
        Transform npcs = Obj("NPCs", World.transform).transform;
        waypoint hunterAt = Waypoint("Hunter", npcs, new Vector3(-15, 1.5f, -5));
        waypoint smithAt = Waypoint("Smith", npcs, new Vector3(-15, 1.5f, 8));
        waypoint hunting = Waypoint("Hunting", World.transform, new Vector3(-35, 0, -5));
        waypoint woodpile = Waypoint("Woodpile", World.transform, new Vector3(2, 0, 3));

        QuestTalk talk = ScriptableObject.CreateInstance<QuestTalk>();
        talk.NPCname = "Smith";
        quest meatQuest = Quest("Meat for the winter", "Bring the hunter two pieces of meat (or carrots) and tell the smith his arrows are ready.",
            new List<QuestTalk> { talk }, new List<QuestItem> { QuestNeed(Meat, 2, Carrot) }, new List<waypoint> { hunting, hunterAt },
            new[] { Item(Bow) }, 40, 60);
        quest woodQuest = Quest("Fuel for the forge", "Bring the smith three logs and a stone.",
            new List<QuestTalk>(), new List<QuestItem> { QuestNeed(Wood, 3), QuestNeed(Stone, 1) }, new List<waypoint> { woodpile, smithAt },
            new Item[0], 20, 50);

        dialogue hunter = Dialogue("Hunter", "Hello, traveller. The winter will be long.", new[] { "Can I help you?", "Goodbye" }, new[] { false, true });
        DialogMessage ask = Message(hunter, "Bring me two pieces of meat, and tell the smith his arrows are ready.",
            new[] { "I will do it", "Not now" }, new[] { true, true }, true);
        DialogMessage waiting = Message(hunter, "Did you bring the meat? Your journal (J) shows what is missing.", new[] { "Soon" }, new[] { false }, false);
        DialogMessage thanks = Message(hunter, "Thank you, friend. Take my old bow.", new[] { "Good hunting" }, new[] { true }, true);
        hunter.NextDialog = new List<DialogMessage> { ask };

        // One more ActivedEvents entry for the answer the hunter's quest inserts.
        dialogue smith = Dialogue("Smith", "Welcome to my forge.", new[] { "Any work for me?", "Goodbye" }, new[] { false, true, true });
        // The Saved object is created before the smith's messages, so it is child 0 and shifts
        // their ids up by one. The Sent object comes after them.
        QuestSavedEvent savedEvent = Add<QuestSavedEvent>("Saved", smith.transform);
        DialogMessage work = Message(smith, "Bring me three logs and a stone for the forge.", new[] { "I will bring them", "Maybe later" }, new[] { true, true }, true);
        DialogMessage busy = Message(smith, "The forge is cold without the logs.", new[] { "I am on it" }, new[] { false }, false);
        DialogEvent sent = Add<DialogEvent>("Sent", smith.transform);
        smith.NextDialog = new List<DialogMessage> { work };
        smith.SavedEventActive = new[] { false };

        // The full order of this answer's listeners is: AddQuest, the three from Lead,
        // ChangeAnswer, AddMessageInMessageDialog, ActiveSavedEvent, then SelectAnswerID and
        // SelectAction from the loop, and CloseDialog last. The dialogue therefore closes only
        // after all of the smith's changes.
        UnityEvent take = ask.Events[0];
        UnityEventTools.AddObjectPersistentListener(take, Quests.AddQuest, meatQuest);
        Lead(take, hunter, 0, waiting);
        // The smith gets the answer "The hunter sent me"; its event is not in the save, so the saved event puts it back.
        UnityEventTools.AddStringPersistentListener(take, smith.ChangeAnswer, "The hunter sent me");
        UnityEventTools.AddIntPersistentListener(take, smith.AddMessageInMessageDialog, 1);
        UnityEventTools.AddIntPersistentListener(take, smith.ActiveSavedEvent, 0);
        // The same pair goes on the accept answer and on the saved event, and in the same order as
        // Lead: the answer id first, then the action. Smith answer 1 is thus bound to the Sent
        // event in both paths.
        foreach (UnityEvent e in new[] { take, savedEvent.Event })
        {
            UnityEventTools.AddIntPersistentListener(e, smith.SelectAnswerID, 1);
            UnityEventTools.AddObjectPersistentListener(e, smith.SelectAction, sent);
        }
        UnityEventTools.AddPersistentListener(take, Dialogues.CloseDialog);
        // Choosing that smith answer meets the meat quest's talk need at index 0, the only
        // QuestTalk in its list, and then closes the dialogue.
        UnityEventTools.AddIntPersistentListener(sent.Event, meatQuest.AcceptTalkQuest, 0);
        UnityEventTools.AddPersistentListener(sent.Event, Dialogues.CloseDialog);
        // Once the meat quest completes, the hunter's answer 0 is moved on to the thanks message
        // instead of waiting.
        Lead(meatQuest.CompleteEvent, hunter, 0, thanks);

        UnityEventTools.AddObjectPersistentListener(work.Events[0], Quests.AddQuest, woodQuest);
        Lead(work.Events[0], smith, 0, busy);
        UnityEventTools.AddPersistentListener(work.Events[0], Dialogues.CloseDialog);

        // The NPCs are the waypoint objects themselves, so each stands exactly where its quest's
        // index-1 waypoint points. Each gets a 4 x 3 x 4 trigger box for its use area.
        foreach (var (npc, talkTo) in new[] { (hunterAt.gameObject, hunter), (smithAt.gameObject, smith) })
        {
            Add<BoxCollider>(npc, c => { c.isTrigger = true; c.size = new Vector3(4, 3, 4); });
            dialogueTrigger trigger = Add<dialogueTrigger>(npc, t => t.Dialogue = talkTo);
            // The area name is the dialogue's Name. For the smith that is "Smith", the same string
            // as the meat quest's QuestTalk NPCname.
            useArea area = Add<useArea>(npc, a => a.AreaName = talkTo.Name);
            UnityEventTools.AddPersistentListener(area.AreaEvent, trigger.TriggerDialogue);
        }
    }
}
