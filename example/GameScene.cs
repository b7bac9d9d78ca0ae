/*
 * Builds the game scene's object tree in code. The static Build creates one GameScene and runs its
 * build steps in a fixed order, and each step stores what it creates in the instance fields so
 * that later steps can wire to it. The world and player steps make the parent transforms, the
 * controller, the camera and the hand holder. The HUD step makes the canvas, the slots, the
 * tooltips, the pause menu and the console, and the catalogue step makes one Item per id. The
 * managers step adds the survival, day/night, progress, quest, station and building components.
 * Items are looked up by their child position in the catalogue holder, so the catalogue must exist
 * before any Item call. The save step runs last because it hands the Save component references
 * made by every earlier step.
 */
using System.Collections.Generic;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using static Kit;
using Object = UnityEngine.Object;

// Build index 1: the game scene as the editor laid it out. The trade, survival and tools parts of the world are in
// the other GameScene.*.cs files; this one holds the player, the HUD, the inventory, the item catalogue and the managers.
public partial class GameScene
{
    /// <summary>
    /// Number of slots built in the inventory panel; the hotbar's nine slots are built separately
    /// and are not counted here.
    /// </summary>
    public const int InventorySize = 18;
    // The item catalogue: child N-1 of Inventory.PrefabsParent is the item with id N.
    public const int Wood = 1, Stone = 2, Axe = 3, Sword = 4, Bow = 5, Arrow = 6, Meat = 7, Helmet = 8, Top = 9, Trousers = 10,
        TreasureKey = 11, BedItem = 12, ChestItem = 13, WorkstationItem = 14, SeedBed = 15, Sapling = 16, DoorItem = 17,
        WateringCan = 18, FertilizerBag = 19, Carrot = 20, Berries = 21;

    /// <summary>
    /// Shared state between the build steps: each step fills some of these fields and later steps
    /// read them, so a field read before its own step has run is still null.
    /// </summary>
    public GameObject World, Prefabs, Canvas, Managers, Player;
    public Transform Holder;
    public Camera Camera;
    public Inventory Inventory;
    public Hands Hands;
    public Save Save;
    public food Food;
    public Temperature Temperature;
    public DayCicle DayCycle;
    public LevelSystem Levels;
    public Statistic Stats;
    public QuestsManager Quests;
    public DialogueManager Dialogues;
    public WaypointManager Waypoints;
    public BedManager Beds;
    public BuildScript Builder;
    public Buildings BuildingPrefabs;
    public EntityList Entities;
    public EnemySpawnManager EnemySpawns;
    public ErrorPanel Errors;
    public menu PauseMenu;
    public MainCreate Chests;
    public sell Selling;
    public MainRepair Repair;
    public MainSpell Enchanting;
    /// <summary>
    /// Parents for world content; the save managers and SeeDistance built later are pointed at
    /// these same transforms, so content meant to be saved or culled must be placed under them.
    /// </summary>
    public Transform Trees, NewTrees, TreePrefabs, BuildingParent, PlantParent, Treasures, EntityParent, SpawnParent, ItemsInWorld;

    /// <summary>
    /// The order is required. BuildHud reads Player, Hands, Prefabs and World; BuildCatalogue reads
    /// the Inventory made by the HUD; BuildManagers reads the canvas, the inventory panel and the
    /// world parents; BuildItemsInWorld clones catalogue items; BuildSave reads nearly every
    /// manager field. Moving a step ahead of what it reads leaves a null field and throws.
    /// </summary>
    public static void Build()
    {
        var scene = new GameScene();
        scene.BuildWorld();
        scene.BuildPlayer();
        scene.BuildHud();
        scene.BuildCatalogue();
        scene.BuildManagers();
        scene.BuildTrade();
        scene.BuildSurvival();
        scene.BuildTools();
        scene.BuildItemsInWorld();
        scene.BuildSave();
    }

    /// <summary>
    /// Being partial void, these return nothing and take their bodies from the other parts of the
    /// class; a partial method with no body anywhere is legal, and its call compiles to nothing.
    /// </summary>
    partial void BuildTrade();
    partial void BuildSurvival();
    partial void BuildTools();

    /// <summary>
    /// Ids are 1-based and children 0-based: Item(Axe) with Axe = 3 reads child 2, the third item
    /// added by BuildCatalogue. An id of 0 or one above the child count makes GetChild throw, and
    /// calling this before BuildCatalogue sets PrefabsParent fails on a null reference.
    /// </summary>
    public Item Item(int id) { return Inventory.PrefabsParent.transform.GetChild(id - 1).GetComponent<Item>(); }

    // A hand object under Hands' holder, shown by the item's LeftEvent and hidden by its RightEvent, as the Inspector wires them.
    public GameObject HandObject(string name, int itemId)
    {
        // Placed under Holder, so the hand object sits in the hands rig and not on the item.
        GameObject hand = Obj(name, Holder, false);
        Item item = Item(itemId);
        // Persistent listeners are stored with the event's serialized data. They stay in the saved
        // scene and are carried over when an item is instantiated, so a listener added to a
        // catalogue item after WorldItem has cloned it is missing on that clone.
        UnityEventTools.AddObjectPersistentListener(item.LeftEvent, Hands.ShowItemInHands, hand);
        UnityEventTools.AddBoolPersistentListener(item.RightEvent, hand.SetActive, false);
        return hand;
    }

    void BuildWorld()
    {
        World = Obj("World");
        Prefabs = Obj("Prefabs", null, false);
        // A 1-unit-thick box centred at y -0.5 puts the walkable top face at y 0, spanning -200 to
        // 200 on x and z.
        Add<BoxCollider>("Ground", World.transform, c => { c.tag = "Ground"; c.size = new Vector3(400, 1, 400); c.transform.position = new Vector3(0, -0.5f, 0); });
        Trees = Obj("Trees", World.transform).transform;
        // The Forest child sits beside New, which receives trees added at runtime and is handed
        // separately to TreeSaveManager.
        Obj("Forest", Trees);
        NewTrees = Obj("New", Trees).transform;
        // Also named Trees, but under Prefabs; the fields, not the names, tell the world trees
        // from the tree templates.
        TreePrefabs = Obj("Trees", Prefabs.transform).transform;
        BuildingParent = Obj("Buildings", World.transform).transform;
        PlantParent = Obj("Plants", World.transform).transform;
        Treasures = Obj("Treasures", World.transform).transform;
        EntityParent = Obj("Entities", World.transform).transform;
        SpawnParent = Obj("EnemySpawns", World.transform).transform;
        ItemsInWorld = Obj("Items", World.transform).transform;
        GameObject rocks = Obj("Rocks", World.transform);
        // A default BoxCollider is 1 unit tall, so a centre at y 0.5 rests its bottom on the
        // ground's top face at y 0.
        Add<BoxCollider>("Rock", rocks.transform).transform.position = new Vector3(-6, 0.5f, 6);
        // At (300, 300) this rock is about 424 units from the origin, far from the player's start
        // at (0, 1, 0).
        Add<BoxCollider>("FarRock", rocks.transform).transform.position = new Vector3(300, 0.5f, 300);
        // SeeDistance in BuildManagers fetches this PropParent from World, so it must be added
        // here before BuildManagers runs.
        Add<PropParent>(World, p => p.PropGroup = new[] { rocks.transform });
    }

    void BuildPlayer()
    {
        // The camera sits 0.6 above this position, so the eye starts at world height 1.6.
        Player = Obj("Player", null, new Vector3(0, 1, 0));
        Player.tag = "Player";
        Add<FirstPersonController>(Player);
        Add<PlayerSavePos>(Player);
        GameObject cam = Obj("Camera", Player.transform);
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, 0.6f, 0);
        Camera = Add<Camera>(cam);
        // Kept at the scene root, not under Player. The Hands component instead receives both the
        // holder and the player transform.
        GameObject handsRoot = Obj("Hands");
        Holder = Obj("Holder", handsRoot.transform).transform;
        // The holder carries its own AudioSource, separate from those added on the manager
        // objects.
        Add<AudioSource>(Holder.gameObject);
        Hands = Add<Hands>(handsRoot, h => { h.hands = Holder; h.Player = Player.transform; });
    }

    /// <summary>
    /// Child order sets UI draw order, later children drawing on top. Inventory slots get Selected,
    /// Equipped, Icon and Durability, so the markers draw under the icon. Hotbar slots get Icon,
    /// Frame and Durability, so the frame draws over the icon.
    /// </summary>
    GameObject Slot(string name, Transform parent, bool withMarkers)
    {
        GameObject slot = Obj(name, parent);
        if (withMarkers)
        {
            Image("Selected", slot.transform, "selected").gameObject.SetActive(false);
            Image("Equipped", slot.transform, "equipped").gameObject.SetActive(false);
        }
        Image icon = Image("Icon", slot.transform);
        // Only the Image component is disabled, not its GameObject; the Count text parented to it
        // keeps its own active state.
        icon.enabled = false;
        Text("Count", icon.transform);
        if (!withMarkers) Image("Frame", slot.transform);
        Slider("Durability", slot.transform).gameObject.SetActive(false);
        return slot;
    }

    void BuildHud()
    {
        Canvas = Obj("Canvas");
        GameObject point = Image("Point", Canvas.transform, "crosshair").gameObject;
        GameObject hotbar = Obj("Hotbar", Canvas.transform);
        GameObject hotbarSlots = Obj("Slots", hotbar.transform);
        // Slots are named from 1, so Slot1 to Slot9 are children 0 to 8 of the hotbar Slots
        // object.
        for (int i = 1; i <= 9; i++) Slot("Slot" + i, hotbarSlots.transform, false);

        GameObject panel = Obj("Inventory", Canvas.transform);
        GameObject slots = Obj("Slots", panel.transform);
        // Only the inventory slots get the currentItem, drag and Tooltip components; the hotbar
        // slots built above have none.
        for (int i = 1; i <= InventorySize; i++)
        {
            GameObject slot = Slot("Slot" + i, slots.transform, true);
            Add<currentItem>(slot);
            Add<drag>(slot);
            Add<Tooltip>(slot);
        }

        // One shared drag visual for all slots. It carries a CanvasGroup and its own Count text,
        // and starts hidden.
        GameObject dragImage = Obj("DragImage", Canvas.transform, false);
        Add<Image>(dragImage);
        Add<CanvasGroup>(dragImage);
        Text("Count", dragImage.transform);

        GameObject answer = Obj("AnswerPanel", Canvas.transform, false);
        // The AnswerPanel component sits on Canvas, not on the panel it drives; its answerPanel
        // field is pointed at the panel below.
        AnswerPanel answers = Add<AnswerPanel>(Canvas);
        Button("Equip", answer.transform, "EQUIP");
        Button("Drop", answer.transform, "DROP", answers.Drop);
        Button("Divide", answer.transform, "DIVIDE", answers.Divide);
        GameObject divide = Obj("Amount", answer.transform, false);
        Slider divideSlider = Slider("Slider", divide.transform, 1, 1, 1);
        divideSlider.wholeNumbers = true;
        // A void persistent listener calls SliderTextChange with no argument on every value
        // change. wholeNumbers keeps those values integer.
        UnityEventTools.AddVoidPersistentListener(divideSlider.onValueChanged, answers.SliderTextChange);
        // Field names are passed as strings, so the compiler does not check them against
        // AnswerPanel; a renamed field there is not caught at build time.
        Set(answers, "answerPanel", answer);
        Set(answers, "SliderObject", divide);
        Set(answers, "DivideSlider", divideSlider);
        Set(answers, "SliderText", Tmp("Value", divide.transform));

        GameObject tooltips = Obj("Tooltip", Canvas.transform);
        // Unity only accepts tags already defined in the project's tag list; the same holds for
        // Ground, Player and Inventory set in this class.
        tooltips.tag = "ToolTipManager";
        GameObject tip = Obj("Panel", tooltips.transform, false);
        Add<ToolTipManager>(tooltips, t =>
        {
            t.tooltipobj = tip;
            t.icon = Image("Icon", tip.transform);
            t.itemName = Text("Name", tip.transform);
            t.description = Text("Description", tip.transform);
            t.durability = Text("Durability", tip.transform);
            t.EnchantLevel = Text("Enchant", tip.transform);
            t.EnchantLevelsText = new[] { Text("Enchant1", tip.transform), Text("Enchant2", tip.transform), Text("Enchant3", tip.transform) };
            // A single entry for 1920×1080 holds every offset and mouse limit the tooltip gets.
            t.ResolusionSettings = new[] { new ToolTipResolusion { ScreenWidth = 1920, ScreenHeight = 1080, offsetX = 150, offsetY = -100, MaxMouseX = 540, AnotherOffsetX = 150, AnotherOffsetY = 100 } };
        });

        GameObject world = Obj("WorldTooltip", Canvas.transform);
        GameObject itemTip = Obj("Item", world.transform, false);
        Text("Name", itemTip.transform);
        Text("Description", itemTip.transform);
        Image("Icon", itemTip.transform);
        GameObject chestTip = Obj("Chest", world.transform, false);
        Text("Text", chestTip.transform, "Open the chest [E]");
        GameObject useTip = Obj("Use", world.transform, false);
        WorldToolTip worldTip = Add<WorldToolTip>(world);
        Set(worldTip, "ToolTipGameObject", itemTip);
        Set(worldTip, "ChestToolTip", chestTip);
        Set(worldTip, "usePanel", useTip);
        Set(worldTip, "UseNameText", Text("Name", useTip.transform));
        // Item and chest pickup here use E, the same key the Inventory's TakeItem gets below,
        // while the useScript prompt shows F.
        Set(worldTip, "UseKeycode", KeyCode.E);

        GameObject gold = Obj("Gold", Canvas.transform);
        // Kept under the hidden Prefabs holder rather than the canvas; the counter receives it
        // together with the Popups transform as the parent it is given.
        GameObject plus = Obj("GoldPlus", Prefabs.transform);
        Add<Text>(plus);
        Add<goldplus>(plus);
        goldcounters counter = Add<goldcounters>(gold);
        Set(counter, "MoneyPlusObject", plus);
        Set(counter, "ObjectParent", Obj("Popups", gold.transform).transform);
        // Two texts take the gold amount: one on the HUD and one inside the inventory panel, so
        // both show the same counter.
        Set(counter, "GoldText", new[] { Text("Amount", gold.transform), Text("Gold", panel.transform) });
        Set(counter, "MoneySound", Clip("coins"));

        GameObject prompt = Obj("UsePrompt", Canvas.transform, false);
        Text("Key", prompt.transform, "[F]");
        // useScript goes on the Player object, not on the canvas, and reads its prompt panel and
        // name text from here.
        useScript use = Add<useScript>(Player);
        Set(use, "usePanel", prompt);
        Set(use, "NameText", Text("Name", prompt.transform));

        GameObject fps = Obj("FPS", Canvas.transform);
        Add<FPS>(fps, f => f.FPSTEXT = Text("Text", fps.transform));

        GameObject errors = Obj("ErrorPanel", Canvas.transform);
        GameObject errorBox = Obj("Panel", errors.transform, false);
        Text("Header", errorBox.transform);
        Text("Description", errorBox.transform);
        Errors = Add<ErrorPanel>(errors);

        // Inventory is created only after the player, hands, gold counter, panels and drag image
        // exist, because its init lambda reads them all. The tag set through the component applies
        // to its GameObject.
        Inventory = Add<Inventory>(Obj("InventoryManager", Canvas.transform), inv =>
        {
            inv.Player = Player.GetComponent<FirstPersonController>();
            inv.hands = Hands;
            inv.goldchecker = counter;
            inv.inventory = panel;
            inv.DownPanel = hotbar;
            inv.Point = point;
            inv.dragPrefab = dragImage;
            inv.AnswerPanel = answer;
            inv.tag = "Inventory";
        });
        // AnswerPanel was created before Inventory existed so its Drop and Divide callbacks could
        // be wired, so its inven reference is filled in only now.
        Set(answers, "inven", Inventory);
        Set(Inventory, "OpenInven", KeyCode.Tab);
        Set(Inventory, "TakeItem", KeyCode.E);
        Set(Inventory, "Bag", Clip("bag"));
        Set(Inventory, "PickUp", Clip("pickup"));

        // Both run after Inventory exists. BuildPause also needs World for the post-process object
        // and fills PauseMenu, which BuildSave later wires.
        BuildPause();
        BuildConsole();
    }

    void BuildPause()
    {
        GameObject pause = Obj("Pause", Canvas.transform);
        GameObject panel = Obj("Panel", pause.transform, false);
        GameObject main = Obj("Main", panel.transform);
        GameObject post = Obj("PostProcess", World.transform);
        // Settings.Build returns the settings panel and hands out the Quality object, which is
        // then given to SaveQua.
        GameObject settings = Settings.Build(panel.transform, post, out Quality quality);
        // The chained assignment keeps the menu both in a local for the button callbacks and in
        // PauseMenu for BuildSave.
        menu pauseMenu = PauseMenu = Add<menu>(pause, m => { m.Menu = panel; m.StartMenu = main; m.SettingsMenu = settings; });
        Add<SaveQua>(pause, s => Set(s, "quality", quality));
        Button("Continue", main.transform, "CONTINUE", pauseMenu.ClosePanel);
        Switch("Settings", main.transform, "SETTINGS", settings, main);
        Button("MainMenu", main.transform, "MAIN MENU", pauseMenu.LoadMenu);
        Button("Exit", main.transform, "EXIT", pauseMenu.Exit);
        // The Back switch is given null as its first object, and its onClick also gets a
        // persistent call to main.SetActive(true), which restores the main pause page.
        UnityEventTools.AddBoolPersistentListener(Switch("Back", settings.transform, "BACK", null, settings).onClick, main.SetActive, true);
    }

    void BuildConsole()
    {
        GameObject root = Obj("Console", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject line = Obj("Line", Prefabs.transform);
        Add<TextMeshProUGUI>(line);
        // EntityList is created here, under Prefabs, because the console needs it; BuildSave later
        // hands the same list to EntitySave.
        Entities = Add<EntityList>(Obj("Entities", Prefabs.transform));
        Console console = Add<Console>(root, c =>
        {
            // Each command pairs a CommandTypes value with the word typed to run it; HelpCommand
            // below mirrors these five words.
            c.Commands = new[]
            {
                new ConsoleCommad { CommandType = CommandTypes.AddItem, commandName = "additem" },
                new ConsoleCommad { CommandType = CommandTypes.ChangeTime, commandName = "time" },
                new ConsoleCommad { CommandType = CommandTypes.ChangeWeather, commandName = "weather" },
                new ConsoleCommad { CommandType = CommandTypes.SpawnEntity, commandName = "spawn" },
                new ConsoleCommad { CommandType = CommandTypes.AddmMoney, commandName = "money" },
            };
            c.HelpCommand = "additem ID - add an item\ntime morning/day/sunset/night\nweather rain/cloudy/sun\nspawn ID - spawn an entity\nmoney N - add gold";
            c.InputText = TmpInput("Input", panel.transform);
            c.ConsolePanel = panel;
            c.CommandsPanel = Obj("Lines", panel.transform).transform;
            c.CommandPrefab = line;
        });
        Set(console, "entityList", Entities);
        Button("Enter", panel.transform, "ENTER", console.EnterCommand);
        Button("Close", panel.transform, "CLOSE", console.CloseConsole);
    }

    // One plain item under the inactive catalogue holder; a picked or dropped copy of it is a world item with a collider.
    Item CatalogueItem(Transform holder, int id, string name, string desc, int cost, bool stack, int durability = 0)
    {
        // The catalogue item is a physical object: a 0.5 cube collider plus a Rigidbody, which
        // every world copy inherits.
        GameObject go = Obj(name, holder);
        Add<BoxCollider>(go, c => c.size = new Vector3(0.5f, 0.5f, 0.5f));
        Add<Rigidbody>(go);
        return Add<Item>(go, item =>
        {
            item.id = id;
            item.nameItem = name;
            item.descItem = desc;
            item.countItem = 1;
            item.CostMoney = cost;
            // The sprite name comes from the display name: "Watering can" becomes "watering_can"
            // and "Seed bed" becomes "seed_bed".
            item.Icon = Sprite(name.ToLower().Replace(' ', '_'));
            item.IsStackable = stack;
            // The chained assignment gives Damage and then MaxDamage the same value, so each item
            // starts at full durability; items built without durability get 0 for both.
            item.itemDmg.MaxDamage = item.itemDmg.Damage = durability;
        });
    }

    void BuildCatalogue()
    {
        Transform items = Obj("Items", Prefabs.transform).transform;
        // Set before any item is added, so Item(id) works as soon as the matching child exists.
        Inventory.PrefabsParent = items.gameObject;
        // The calls must stay in id order from 1 to 21, because Item(id) uses the child position.
        // Inserting an item mid-list shifts every later id onto the wrong item.
        CatalogueItem(items, Wood, "Wood", "A log for building and crafting", 2, true);
        CatalogueItem(items, Stone, "Stone", "A hard stone", 3, true);
        CatalogueItem(items, Axe, "Axe", "Chops trees", 20, false, 50);
        CatalogueItem(items, Sword, "Sword", "A sharp blade", 30, false, 60);
        CatalogueItem(items, Bow, "Bow", "Hold to draw, release to shoot", 25, false, 40);
        CatalogueItem(items, Arrow, "Arrow", "Ammunition for the bow", 1, true);
        CatalogueItem(items, Meat, "Meat", "Restores health and food", 5, true);
        // CatalogueItem returns the Item, so OnlyEquip is set right on it; only the three armour
        // pieces get it.
        CatalogueItem(items, Helmet, "Helmet", "Head armour", 15, false).OnlyEquip = true;
        // The constant is Top, but the display and sprite name is "Jacket", giving the sprite
        // "jacket".
        CatalogueItem(items, Top, "Jacket", "Body armour", 20, false).OnlyEquip = true;
        CatalogueItem(items, Trousers, "Trousers", "Leg armour", 15, false).OnlyEquip = true;
        CatalogueItem(items, TreasureKey, "Key", "Opens a treasure chest", 10, true);
        CatalogueItem(items, BedItem, "Bed", "Sleep at night and wake here", 15, true);
        CatalogueItem(items, ChestItem, "Chest", "Keeps items", 10, true);
        CatalogueItem(items, WorkstationItem, "Workstation", "Crafts tools", 20, true);
        CatalogueItem(items, SeedBed, "Seed bed", "Grows carrots", 5, true);
        CatalogueItem(items, Sapling, "Sapling", "Grows into a tree", 3, true);
        CatalogueItem(items, DoorItem, "Door", "Opens and closes", 8, true);
        CatalogueItem(items, WateringCan, "Watering can", "Waters a seed bed", 8, false, 10);
        CatalogueItem(items, FertilizerBag, "Fertilizer", "Makes plants grow faster", 6, false, 5);
        CatalogueItem(items, Carrot, "Carrot", "A fresh crop", 4, true);
        CatalogueItem(items, Berries, "Berries", "Restores food and energy", 3, true);
    }

    // The items lying in the world: copies of the catalogue items once their hand objects and enchantments are wired.
    void BuildItemsInWorld()
    {
        // A 0.5 cube centred at y 0.25 rests its bottom on the ground's top face at y 0.
        WorldItem(Stone, new Vector3(0, 0.25f, 3));
        WorldItem(Wood, new Vector3(2, 0.25f, 3), 3);
        WorldItem(Axe, new Vector3(4, 0.25f, 3));
        WorldItem(Axe, new Vector3(6, 0.25f, 3));
        WorldItem(Stone, new Vector3(-2, 0.25f, 3));
        // The clone starts with the catalogue Axe's 50 of 50 durability, and setting Damage to 20
        // leaves it at 20 of 50. The rename replaces Unity's default "(Clone)" suffix, which the
        // other world items keep.
        Item worn = WorldItem(Axe, new Vector3(17, 0.25f, 18));
        worn.name = "WornAxe";
        worn.itemDmg.Damage = 20;
        WorldItem(Meat, new Vector3(-35, 0.25f, -5), 2);
        WorldItem(Berries, new Vector3(-35, 0.25f, 5), 2);
    }

    Item WorldItem(int id, Vector3 position, int count = 1)
    {
        // Instantiate copies the catalogue item's components with their current values, including
        // persistent event listeners, under ItemsInWorld.
        Item item = Object.Instantiate(Item(id).gameObject, ItemsInWorld).GetComponent<Item>();
        item.transform.position = position;
        // Overrides the catalogue's count of 1: Wood is placed as 3, Meat and Berries as 2.
        item.countItem = count;
        return item;
    }

    void BuildManagers()
    {
        Managers = Obj("Managers");
        Transform hud = Canvas.transform;

        GameObject health = Obj("Health", hud);
        GameObject dead = Obj("DeadPanel", hud, false);
        Text("Text", dead.transform, "YOU DIED");
        GameObject buffs = Obj("Buffs", hud);
        GameObject buff = Obj("Buff", Prefabs.transform);
        Image("Icon", buff.transform);
        // Parented to the inventory panel, so these stat texts appear with that panel rather than
        // on the HUD.
        GameObject stats = Obj("Stats", Inventory.inventory.transform);
        foodUI statsUI = Add<foodUI>(stats, f =>
        {
            f.HpText = Text("Hp", stats.transform);
            f.DefenceText = Text("Defence", stats.transform);
            f.AttackText = Text("Attack", stats.transform);
        });
        BuffsUI buffsUI = Add<BuffsUI>(buffs);
        Set(buffsUI, "BuffsParent", buffs.transform);
        Set(buffsUI, "BuffPrefab", buff);
        // Nine sprites: a neutral one, then four buffs and four debuffs, each set in attack,
        // defence, energy, hp order.
        Set(buffsUI, "BuffSprites", new[] { Sprite("buff_none"), Sprite("buff_attack"), Sprite("buff_defence"), Sprite("buff_energy"), Sprite("buff_hp"),
            Sprite("debuff_attack"), Sprite("debuff_defence"), Sprite("debuff_energy"), Sprite("debuff_hp") });
        GameObject survival = Obj("Survival", Managers.transform);
        // Health is set in the init lambda and Food through Set, both starting at 100, which
        // matches the sliders given 100, 100 below.
        Food = Add<food>(survival, f => { f.FUI = statsUI; f.Health = 100; });
        Set(Food, "hands", Hands);
        Set(Food, "BUI", buffsUI);
        Set(Food, "Food", 100f);
        Set(Food, "FoodSlider", Slider("Food", health.transform, 100, 100));
        Set(Food, "HealthSlider", Slider("Health", health.transform, 100, 100));
        Set(Food, "DeadPanel", dead);
        Set(Food, "soundSource", Add<AudioSource>(survival));
        Set(Food, "DeadClip", Clip("dead"));
        Set(Food, "hitClip", Clip("hit"));

        Slider energySlider = Slider("Energy", hud, 100, 100);
        Text("Text", energySlider.transform);
        // The energy bar and its text start hidden.
        energySlider.gameObject.SetActive(false);
        Energy energy = Add<Energy>(survival, e => { e.Player = Player.GetComponent<FirstPersonController>(); e.Food = Food; });
        Set(energy, "EnergySlider", energySlider);

        Beds = Add<BedManager>(survival, b => { b.Food = Food; b.Player = Player.transform; });
        Set(Beds, "errorPanel", Errors);
        // The Respawn button is added here rather than with the dead panel because its callback
        // needs Beds, which exists only now.
        Button("Respawn", dead.transform, "RESPAWN", Beds.SpawnPlayer);

        GameObject armor = Obj("Armor", Inventory.inventory.transform);
        Add<armorManager>(survival, a =>
        {
            a.HelmetImage = Image("Helmet", armor.transform);
            a.TopImage = Image("Top", armor.transform);
            a.PantsImage = Image("Pants", armor.transform);
        });

        GameObject temp = Obj("Temperature", hud);
        GameObject cell = Obj("Warning", temp.transform, false);
        TemperatureUI tempUI = Add<TemperatureUI>(temp);
        Set(tempUI, "TemperatureText", Text("Value", temp.transform));
        Set(tempUI, "MaxTemperatureText", Text("Max", temp.transform));
        Set(tempUI, "MinTemperatureText", Text("Min", temp.transform));
        Set(tempUI, "TempImage", Image("Icon", temp.transform));
        Set(tempUI, "TemperatureCell", cell);
        Set(tempUI, "TemperatureCellImage", Image("Icon", cell.transform));
        Set(tempUI, "ColorImg", Image("Tint", hud, "tint"));
        Set(tempUI, "ScreenImg", Image("Frost", hud));
        Set(tempUI, "HotColor", new Color(1, 0.4f, 0, 1));
        Set(tempUI, "ColdColor", new Color(0, 0.6f, 1, 1));
        Set(tempUI, "ColdScreen", Sprite("frost"));
        Set(tempUI, "HotScreen", Sprite("heat"));
        Set(tempUI, "NormalTempSprite", Sprite("temp_normal"));
        Set(tempUI, "ColdTempSprite", Sprite("temp_cold"));
        Set(tempUI, "HotTempSprite", Sprite("temp_hot"));
        Set(tempUI, "UltraColdTempSprite", Sprite("temp_freezing"));
        Set(tempUI, "UltraHotTempSprite", Sprite("temp_burning"));
        // Called after every tempUI field above has been assigned.
        tempUI.ResetScreen();

        GameObject day = Obj("DayNight", Managers.transform);
        Light sun = Add<Light>("Sun", World.transform, l => l.intensity = 1);
        Light moon = Add<Light>("Moon", World.transform, l => l.intensity = 0.3f);
        ParticleSystem stars = Add<ParticleSystem>("Stars", World.transform);
        stars.gameObject.SetActive(false);
        // EnemySpawns and DayCycle refer to each other, so both are created first and only then
        // cross-wired with Set.
        EnemySpawns = Add<EnemySpawnManager>(day, m => m.SpawnParent = SpawnParent);
        DayCycle = Add<DayCicle>(day, d => { d.TimeOfDay = 0.1f; d.Stars = stars; });
        Set(EnemySpawns, "DayCycle", DayCycle);
        Set(DayCycle, "EnemyspManager", EnemySpawns);
        Set(DayCycle, "DayDuration", 300f);
        Set(DayCycle, "Sun", sun);
        Set(DayCycle, "Moon", moon);
        Set(DayCycle, "ThisSkyBox", Material("skybox"));
        DayCycle.DaySkybox = new SkyBoxSettings { AtmosphereColor = new Color(0.4f, 0.6f, 1), GroundColor = new Color(0.5f, 0.45f, 0.4f), HorizonColor = new Color(0.8f, 0.9f, 1), CloudColor = Color.white, CloudDistanceFadePower = 1, CloudScale = new Vector4(1, 1, 0, 0), CloudSpeed = new Vector4(0.1f, 0, 0, 0) };
        DayCycle.NightSkybox = new SkyBoxSettings { AtmosphereColor = new Color(0.02f, 0.03f, 0.1f), GroundColor = new Color(0.05f, 0.05f, 0.05f), HorizonColor = new Color(0.1f, 0.1f, 0.2f), CloudColor = new Color(0.2f, 0.2f, 0.25f), CloudDistanceFadePower = 2, CloudScale = new Vector4(1, 1, 0, 0), CloudSpeed = new Vector4(0.05f, 0, 0, 0) };
        // Keys are (time, value) pairs over 0 to 1, starting at 0.3, peaking at 1 at 0.25 and
        // reaching 0 at 0.5. TimeOfDay starts at 0.1, between the first two keys.
        Set(DayCycle, "SunCurve", new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(0.25f, 1), new Keyframe(0.5f, 0), new Keyframe(1, 0)));
        // Before its first key at 0.5, the curve holds that key's value 0, so the moon value is 0
        // for the first half and peaks at 1 at 0.75.
        Set(DayCycle, "MoonCurve", new AnimationCurve(new Keyframe(0.5f, 0), new Keyframe(0.75f, 1), new Keyframe(1, 0)));
        // It starts and ends at 0.5, peaks at 1 at 0.25 and bottoms at 0.1 at 0.75.
        Set(DayCycle, "SkyboxIntensityCurve", new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.25f, 1), new Keyframe(0.5f, 0.4f), new Keyframe(0.75f, 0.1f), new Keyframe(1, 0.5f)));
        Set(DayCycle, "DayFogColor", new Color(0.7f, 0.8f, 0.9f));
        Set(DayCycle, "NightFogColor", new Color(0.05f, 0.05f, 0.1f));
        Set(DayCycle, "RainFog", new Color(0.5f, 0.5f, 0.55f));
        Set(DayCycle, "SunDebuff", 0.3f);
        GameObject rain = Obj("Rain", World.transform, false);
        Weather weather = Add<Weather>(day);
        Set(weather, "Rain", rain);
        Set(weather, "ClearFogColor", new Color(0.7f, 0.8f, 0.9f));
        Set(weather, "CloudyFogColor", new Color(0.6f, 0.6f, 0.65f));
        Add<EnemyRaid>(day, r => r.ESM = EnemySpawns);
        worldSounds sounds = Add<worldSounds>(day, s => { s.Sounds = new LocationSounds { DaySound = Clip("birds"), NightSound = Clip("crickets") }; s.RainSound = Clip("rain"); });
        Set(sounds, "DayCycle", DayCycle);
        Set(sounds, "WorldSound", Add<AudioSource>(day));
        Set(sounds, "DayVolume", 0.5f);
        Set(sounds, "NightVolume", 0.3f);

        Temperature = Add<Temperature>(survival, t =>
        {
            t.LocationTemp = 20;
            t.MaxTemperature = 30;
            t.MinTemperature = 10;
            t.TimeToDeleteHealth = 2;
            // This curve starts and ends at 0.5, with its lowest point of 0 at 0.25 and its
            // highest point of 1 at 0.75.
            t.DayCurveTemp = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.25f, 0), new Keyframe(0.5f, 0.5f), new Keyframe(0.75f, 1), new Keyframe(1, 0.5f));
        });
        Set(Temperature, "DayCycle", DayCycle);
        Set(Temperature, "UI", tempUI);

        GameObject level = Obj("Level", hud);
        GameObject expAdd = Obj("ExpAdd", level.transform, false);
        Text("Text", expAdd.transform);
        LevelSysytemUI levelUI = Add<LevelSysytemUI>(level, u =>
        {
            u.ExpAddPanel = expAdd;
            u.ExpText = Tmp("Exp", level.transform);
            u.LVLText = Tmp("Level", level.transform);
            u.ExpSlider = Slider("ExpSlider", level.transform, 50);
        });
        GameObject progress = Obj("Progress", Managers.transform);
        Levels = Add<LevelSystem>(progress, l => l.UI = levelUI);
        Set(Levels, "Sounds", Add<AudioSource>(progress));
        Set(Levels, "LevelUpSound", Clip("levelup"));
        Stats = Add<Statistic>(progress, s => s.Perks = new Perk[0]);
        Set(Stats, "levelsystem", Levels);
        // Levels got the only AudioSource on the progress object, so Stats and Levels play through
        // one shared source.
        Set(Stats, "Sounds", Levels.GetComponent<AudioSource>());
        Set(Stats, "PerkActiveSound", Clip("perk"));

        GameObject waypoint = Obj("Waypoint", hud);
        GameObject quests = Obj("Quests", Managers.transform);
        Waypoints = Add<WaypointManager>(quests, w =>
        {
            w.WaypointImage = Image("Marker", waypoint.transform, "waypoint");
            // The distance text is parented to the marker image, so it moves with the marker.
            w.DistanceText = Text("Distance", w.WaypointImage.transform);
        });
        Quests = Add<QuestsManager>(quests, q => q.QuestsParent = Obj("List", quests.transform).transform);
        Set(Quests, "Waypointmap", Waypoints);
        Dialogues = Add<DialogueManager>(Obj("Dialogues", Managers.transform));
        // The dialogue manager uses its own transform as the dialogue parent.
        Dialogues.DialogParent = Dialogues.transform;
        // DialogsData sits on the quests object, and BuildSave fetches it from there with
        // GetComponent on Quests.
        Add<DialogsData>(quests);

        GameObject stations = Obj("Stations", Managers.transform);
        Chests = Add<MainCreate>(stations);
        Selling = Add<sell>(stations);
        Repair = Add<MainRepair>(stations, r => r.inven = Inventory);
        Enchanting = Add<MainSpell>(stations, s => s.inven = Inventory);
        // All four station components share one Stations object, and Inventory receives each one
        // along with the quest manager.
        Inventory.Create = Chests;
        Inventory.Sell = Selling;
        Inventory.repair = Repair;
        Inventory.Spell = Enchanting;
        Inventory.QuestMag = Quests;

        GameObject building = Obj("Building", Managers.transform);
        // Starts with an empty buildings array; BuildScript and BuildingSaveManager are both given
        // this same Buildings component.
        BuildingPrefabs = Add<Buildings>(building, b => b.buildings = new GameObject[0]);
        GameObject buildHud = Obj("Build", hud);
        GameObject buildProgress = Obj("Progress", buildHud.transform, false);
        GameObject buildInfo = Obj("Info", buildHud.transform, false);
        Text("X", buildInfo.transform);
        Text("Z", buildInfo.transform);
        GameObject buildKeys = Obj("Keys", buildHud.transform, false);
        Text("Text", buildKeys.transform, "Q/E rotate, Alt lock, arrows move, LMB place");
        Builder = Add<BuildScript>(building, b => b.Parent = BuildingParent);
        Set(Builder, "buildings", BuildingPrefabs);
        Set(Builder, "inven", Inventory);
        Set(Builder, "hands", Hands);
        Set(Builder, "GreenMat", Material("green"));
        Set(Builder, "RedMat", Material("red"));
        Set(Builder, "DeleteBuild", KeyCode.Delete);
        Set(Builder, "ProggresSlider", Slider("Slider", buildProgress.transform, 50));
        Set(Builder, "BuildingHealth", Text("Health", buildProgress.transform));
        Set(Builder, "PanelProggres", buildProgress);
        Set(Builder, "InfoPanel", buildInfo);
        Set(Builder, "InputPanel", buildKeys);
        // The view range of 75 covers the rocks through World's PropParent, the buildings parent
        // and the tree parent set up in BuildWorld.
        Add<SeeDistance>(Obj("View", Managers.transform), v =>
        {
            v.seeDistance = 75;
            v.PropsParents = new[] { World.GetComponent<PropParent>() };
            v.BuildingsParent = BuildingParent;
            v.TreeParent = Trees;
        });
    }

    void BuildSave()
    {
        // All save helpers share one Save object, and the Save component gets a reference to each
        // one plus the managers built earlier.
        GameObject saving = Obj("Save", Managers.transform);
        ItemPosManager items = Add<ItemPosManager>(saving);
        TreeSaveManager trees = Add<TreeSaveManager>(saving, t => { t.TreeParent = Trees; t.NewTreeParent = NewTrees; t.TreePrefabsParent = TreePrefabs; });
        BuildingSaveManager builds = Add<BuildingSaveManager>(saving, b => { b.BuildingPrefabs = BuildingPrefabs; b.BuildingParent = BuildingParent; b.PlantParent = PlantParent; });
        TreasureSave treasures = Add<TreasureSave>(saving, t => t.TreasureParent = Treasures);
        EntitySave entities = Add<EntitySave>(saving);
        Set(entities, "EntitySpawnParent", EntityParent);
        Set(entities, "entityList", Entities);
        Save = Add<Save>(saving);
        Set(Save, "inven", Inventory);
        Set(Save, "itempos", items);
        Set(Save, "temperature", Temperature);
        Set(Save, "quest", Quests);
        // DialogsData has no field of its own; it is read back from the quests object it was added
        // to.
        Set(Save, "dialogsData", Quests.GetComponent<DialogsData>());
        Set(Save, "WaypointMap", Waypoints);
        Set(Save, "PlayerPos", Player.GetComponent<PlayerSavePos>());
        Set(Save, "TreeManager", trees);
        Set(Save, "BuildManager", builds);
        Set(Save, "stats", Stats);
        Set(Save, "LvlSystem", Levels);
        Set(Save, "Time", DayCycle);
        Set(Save, "Food", Food);
        Set(Save, "TreasureStorage", treasures);
        Set(Save, "entitysave", entities);
        // The pause menu gets Save only now, because Save does not yet exist when BuildPause runs
        // inside BuildHud.
        Set(PauseMenu, "save", Save);
    }
}
