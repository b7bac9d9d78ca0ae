/*
 * Builds the economy side of the scene: enchantment lists on the axe and sword, hand and bench
 * crafting, the chest panel with a plain chest and a locked treasure chest, stations for buying,
 * selling, repairing and enchanting, and three armour pieces. Each station is a trigger sphere
 * with a useArea, and its AreaEvent opens the station's panel through a persistent listener.
 * Panels are built under Canvas with templates under Prefabs; the chest, sell, repair and enchant
 * panels each get their own inventory cells from InventoryCells. The bench is kept in the public
 * Workstation field, whose recipe array the buildable workstation reuses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// Crafting, chests and the treasure chest, the trader, the sell, repair and enchanting stations, and the armour.
public partial class GameScene
{
    /// <summary>
    /// This count sets both the number of sell cells built and the length of Selling.items.
    /// </summary>
    const int SellCells = 4;
    /// <summary>
    /// This field is assigned in BuildCrafting and read when the buildable workstation copies its
    /// recipe reference.
    /// </summary>
    public workstation Workstation;

    partial void BuildTrade()
    {
        // The two items differ in rarity (0 and 1) and buff sizes. Each lists three SpellItems,
        // matching the three cost levels in each altar cost table.
        Item(Axe).spells = new Spell { SpellRarity = 0, spells = new List<SpellItem> { Enchant(SpellType.attack, 2), Enchant(SpellType.durability, 20), Enchant(SpellType.attack, 5) } };
        Item(Sword).spells = new Spell { SpellRarity = 1, spells = new List<SpellItem> { Enchant(SpellType.attack, 3), Enchant(SpellType.speed, 0.2f), Enchant(SpellType.attack, 8) } };

        Transform trade = Obj("Trade", World.transform).transform;
        BuildCrafting(trade);
        BuildChests(trade);
        BuildShop(trade);
        BuildSelling(trade);
        BuildRepair(trade);
        BuildEnchanting(trade);
        BuildArmor();
    }

    // A thing used through its use area (F): a trigger sphere round it, as WorkStationBuild reads it.
    useArea UseArea(string name, Transform parent, Vector3 position, string areaName)
    {
        GameObject go = Obj(name, parent, position);
        // Stations sit 6 m apart along z at x 20 (z -12, 6, 12, 18, 24). A 2 m radius gives each
        // sphere 4 m across, so neighbouring areas never overlap.
        Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 2; });
        return Add<useArea>(go, a => a.AreaName = areaName);
    }

    // The station panels' own copy of the inventory: cells laid out like the hotbar's, dragged like the inventory's.
    Transform InventoryCells(Transform panel)
    {
        Transform cells = Obj("Inventory", panel).transform;
        // The loop runs 1 to InventorySize inclusive, giving Slot1 to SlotN. Each caller gets a
        // separate set under its own panel.
        for (int i = 1; i <= InventorySize; i++)
        {
            GameObject cell = Slot("Slot" + i, cells, false);
            Add<currentItem>(cell);
            Add<drag>(cell);
        }
        return cells;
    }

    recipe Recipe(int id, int count, int seconds, params RecipeNeedItem[] needs)
    {
        return new recipe { CraftItem = Item(id), CountCraftItem = count, SecondsToCraft = seconds, needItems = needs, CraftSound = Clip("craft") };
    }

    RecipeNeedItem Need(int id, int count, bool keep = false, params int[] others)
    {
        // Alternative ids are turned into Items through Select(Item). keep has to be given
        // positionally before any alternative, as Need(Carrot, 2, false, Meat) does.
        return new RecipeNeedItem { needItem = Item(id), NeedCount = count, DontRecycleItem = keep, AnotherItems = others.Select(Item).ToArray() };
    }

    void BuildCrafting(Transform trade)
    {
        GameObject root = Obj("Crafting", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject cell = Obj("Recipe", Prefabs.transform);
        Text("Name", cell.transform);
        Image("Icon", cell.transform);
        // The recipe template's children are Name, Icon, and a Needs/Viewport/Content chain that
        // holds the need icons.
        Obj("Content", Obj("Viewport", Obj("Needs", cell.transform).transform).transform);
        GameObject need = Image("Need", Prefabs.transform, "need").gameObject;
        Image("Icon", need.transform);
        Text("Count", need.transform);
        GameObject needCraft = Obj("NeedCraft", Prefabs.transform);
        Image("Icon", needCraft.transform);
        Text("Name", needCraft.transform);
        Text("Count", needCraft.transform);

        workstationUI ui = Add<workstationUI>(root);
        Set(ui, "CraftPanel", panel);
        Set(ui, "RecipeParent", Obj("Recipes", panel.transform).transform);
        Set(ui, "NeedItemParent", Obj("Needs", panel.transform).transform);
        Set(ui, "CraftIcon", Image("Icon", panel.transform));
        Set(ui, "NameIcon", Text("Name", panel.transform));
        Slider progress = Slider("Progress", panel.transform);
        // The progress bar starts hidden.
        progress.gameObject.SetActive(false);
        Set(ui, "CraftSlider", progress);
        Set(ui, "ErrorText", Text("Error", panel.transform));
        Set(ui, "CraftCell", cell);
        Set(ui, "NeedItem", need);
        Set(ui, "NeedItemCraft", needCraft);
        Set(ui, "AcceptColor", Color.green);
        Set(ui, "ErrorColor", Color.red);
        ui.Craftbutton = Button("Craft", panel.transform, "CRAFT");

        GameObject hands = Obj("Crafting", Managers.transform);
        // Hand crafting is a workstation on a Managers child rather than on a use area; HandsWork
        // opens it with C. It makes 5 arrows from 1 wood and 1 stone in 1 second, and a fertilizer
        // bag from 2 carrots with meat as the alternative. The panel's CLOSE calls only this
        // workstation's ButtClose.
        workstation handCrafting = Add<workstation>(hands, w => w.recipe = new[]
        {
            Recipe(Arrow, 5, 1, Need(Wood, 1), Need(Stone, 1)),
            Recipe(FertilizerBag, 1, 1, Need(Carrot, 2, false, Meat)),
        });
        Add<HandsWork>(hands, h => { h.HandWorkstation = handCrafting; h.OpenKey = KeyCode.C; });
        Button("Close", panel.transform, "CLOSE", handCrafting.ButtClose);

        useArea area = UseArea("Workstation", trade, new Vector3(20, 1, -12), "Workstation");
        // The bench's bow recipe asks for 2 wood and an axe that DontRecycleItem keeps. The axe
        // itself costs 3 wood and 2 stone.
        Workstation = Add<workstation>(area.gameObject, w => w.recipe = new[]
        {
            Recipe(Axe, 1, 2, Need(Wood, 3), Need(Stone, 2)),
            Recipe(Bow, 1, 2, Need(Wood, 2), Need(Axe, 1, true)),
        });
        UnityEventTools.AddPersistentListener(area.AreaEvent, Workstation.OpenWorkstation);
    }

    // A chest as WorldToolTip reads it: a collider tagged Chest whose child 1 holds the Create.
    Create ChestAt(string name, Transform parent, Vector3 position, int cells)
    {
        GameObject chest = Obj(name, parent, position);
        chest.tag = "Chest";
        Add<BoxCollider>(chest);
        Obj("Lid", chest.transform);
        GameObject storage = Obj("Storage", chest.transform);
        Add<AudioSource>(storage);
        return Add<Create>(storage, c => { c.CountCells = cells; Set(c, "OpenSound", Clip("chest_open")); });
    }

    void BuildChests(Transform trade)
    {
        GameObject root = Obj("Chest", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject cell = Slot("Cell", Prefabs.transform, false);
        Add<CreateCell>(cell);
        Add<CreateDrag>(cell);
        Add<CreateToolTip>(cell);
        CreateUI ui = Add<CreateUI>(root, u =>
        {
            u.CreatePanel = panel;
            u.CreateCellParent = Obj("Cells", panel.transform).transform;
            u.CellParent = InventoryCells(panel.transform);
            u.CellPrefab = cell;
            // Chest cells drag with the inventory's own drag prefab, as the sell, repair and
            // enchant cells do.
            u.DragPrefab = Inventory.dragPrefab;
        });
        Set(Chests, "createUI", ui);
        Button("Close", panel.transform, "CLOSE", Chests.CloseCreate);

        ChestAt("Chest", trade, new Vector3(20, 0.5f, -6), 8);
        // The treasure chest sits under Ruins inside Treasures and has 4 cells. Treasure goes on
        // the Storage object, because treasure.gameObject is the object holding the Create.
        Create treasure = ChestAt("Treasure", Obj("Ruins", Treasures).transform, new Vector3(20, 0.5f, 0), 4);
        Add<Treasure>(treasure.gameObject, t =>
        {
            t.KeyID = TreasureKey;
            // The key it checks, TreasureKey, is sold by the trader for 40. With every chance at
            // 100, the drop ranges are 5 to 10 arrows and 2 to 4 stones.
            t.DropChance = 100;
            t.Drop = new[]
            {
                new TreasureDrop { DropID = Arrow, MinCount = 5, MaxCount = 10, Chance = 100 },
                new TreasureDrop { DropID = Stone, MinCount = 2, MaxCount = 4, Chance = 100 },
            };
            t.OpenTreasureSound = Clip("treasure_open");
            t.OpenTreasureSoundFalse = Clip("treasure_locked");
        });
    }

    void BuildShop(Transform trade)
    {
        GameObject root = Obj("Shop", Canvas.transform);
        root.tag = "MainBuy";
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject good = Obj("Good", Prefabs.transform);
        Text("Name", good.transform);
        Text("Description", good.transform);
        Image("Icon", good.transform);
        Text("Cost", good.transform);
        Button("Buy", good.transform, "BUY", Add<BuyItemPrefab>(good).Buy);
        MainBuy shop = Add<MainBuy>(root, m => m.BuyPanel = panel);
        Set(shop, "BuyPanelParent", Obj("Goods", panel.transform).transform);
        Set(shop, "BuyPanelsPrefab", good);
        Button("Close", panel.transform, "CLOSE", shop.ClosePanel);

        useArea area = UseArea("Trader", trade, new Vector3(20, 1, 6), "Trader");
        buy trader = Add<buy>(area.gameObject, b =>
        {
            b.ItemInShop = new[] { Item(Wood), Item(Stone), Item(Arrow), Item(TreasureKey), Item(Helmet) };
            // Prices pair with ItemInShop by index: wood 4, stone 5, arrow 2, treasure key 40,
            // helmet 30. Both arrays have five entries.
            b.CostItem = new[] { 4, 5, 2, 40, 30 };
        });
        UnityEventTools.AddPersistentListener(area.AreaEvent, trader.ActivePanel);
    }

    void BuildSelling(Transform trade)
    {
        GameObject root = Obj("Sell", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        Transform cells = Obj("Cells", panel.transform).transform;
        // The loop runs 1 to 4 inclusive, giving Cell1 to Cell4.
        for (int i = 1; i <= SellCells; i++)
        {
            GameObject cell = Obj("Cell" + i, cells);
            Image icon = Image("Icon", cell.transform);
            // The icon starts disabled, and the Count text is a child of the icon, not of the
            // cell.
            icon.enabled = false;
            Text("Count", icon.transform);
            Add<SellCell>(cell);
            Add<SellDrag>(cell, d => d.DragPrefab = Inventory.dragPrefab);
        }
        SellUI ui = Add<SellUI>(root, u =>
        {
            u.SellCellParent = cells;
            u.CellParent = InventoryCells(panel.transform);
            u.GoldText = Tmp("Gold", panel.transform);
        });
        Set(Selling, "sellPanel", panel);
        Set(Selling, "sellUI", ui);
        // The list holds four null entries, one per sell cell built above.
        Selling.items = new List<Item>(new Item[SellCells]);
        Button("Confirm", panel.transform, "SELL", Selling.ConfirmSell);
        Button("Close", panel.transform, "CLOSE", Selling.CloseSell);

        useArea area = UseArea("Market", trade, new Vector3(20, 1, 12), "Sell");
        UnityEventTools.AddPersistentListener(area.AreaEvent, Selling.OpenSell);
    }

    void BuildRepair(Transform trade)
    {
        GameObject root = Obj("Repair", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject cell = Obj("Cell", panel.transform);
        Repair.RepairCell = Add<repairCell>(cell, c => c.repair = Repair);
        Add<RepairDrag>(cell, d => d.DragPrefab = Inventory.dragPrefab);
        Repair.repairUI = Add<RepairUI>(root, u =>
        {
            u.RepairPanel = panel;
            u.CellParent = InventoryCells(panel.transform);
            u.ItemIcon = Image("Icon", cell.transform);
            u.ItemName = Text("Name", cell.transform);
            u.DamageSlider = Slider("Durability", cell.transform);
            u.GoldNeedText = Text("Cost", panel.transform);
        });
        Set(Repair.repairUI, "AU", Add<AudioSource>(root));
        Set(Repair.repairUI, "RepairClip", Clip("repair"));
        Button("Repair", panel.transform, "REPAIR", Repair.Repair);
        Button("Close", panel.transform, "CLOSE", Repair.ClosePanel);

        useArea area = UseArea("Anvil", trade, new Vector3(20, 1, 18), "Repair");
        // CostRepair pairs with AcceptedId by index: axe 0.5, sword 1, bow 0.5.
        RepairStation anvil = Add<RepairStation>(area.gameObject, s => { s.AcceptedId = new[] { Axe, Sword, Bow }; s.CostRepair = new[] { 0.5f, 1, 0.5f }; });
        UnityEventTools.AddPersistentListener(area.AreaEvent, anvil.OpenRepair);
    }

    static SpellItem Enchant(SpellType type, float buff)
    {
        // Only the buff field matching the type gets the value; the others stay 0. For example,
        // Enchant(SpellType.speed, 0.2f) gives SpeedBuff 0.2 with AttackBuff and DurabilityBuff 0.
        return new SpellItem { spelltype = type, AttackBuff = type == SpellType.attack ? buff : 0, DurabilityBuff = type == SpellType.durability ? buff : 0, SpeedBuff = type == SpellType.speed ? buff : 0 };
    }

    // One level's price: gold, then item ids and counts in pairs.
    CostSpellItem EnchantCost(int gold, params int[] needs)
    {
        // Integer division pairs the ids and counts. EnchantCost(20, Stone, 3, Wood, 2) gives n 2,
        // items Stone and Wood, and counts 3 and 2. With an odd count, the last id is dropped.
        int n = needs.Length / 2;
        return new CostSpellItem
        {
            NeedGold = gold,
            NeedItems = Enumerable.Range(0, n).Select(i => Item(needs[2 * i])).ToArray(),
            NeedCountItems = Enumerable.Range(0, n).Select(i => needs[2 * i + 1]).ToArray(),
        };
    }

    void BuildEnchanting(Transform trade)
    {
        GameObject root = Obj("Enchant", Canvas.transform);
        GameObject panel = Obj("Panel", root.transform, false);
        GameObject cell = Obj("Cell", panel.transform);
        Enchanting.SpellCell = Add<SpellCell>(cell, c => c.spell = Enchanting);
        Add<SpellDrag>(cell, d => d.DragPrefab = Inventory.dragPrefab);
        GameObject cost = Obj("Cost", panel.transform);
        Enchanting.SpellUI = Add<SpellUI>(root, u =>
        {
            u.SpellPanel = panel;
            u.CellParent = InventoryCells(panel.transform);
            u.ItemIcon = Image("Icon", cell.transform);
            u.ItemName = Tmp("Name", cell.transform);
            u.EnchantLevel = Image("Level", cell.transform);
            u.EnchantIcons = new[] { Sprite("enchant_0"), Sprite("enchant_1"), Sprite("enchant_2"), Sprite("enchant_3") };
            // There are three cost slots, Item1 to Item3, each with a Count text, so TextCount[i]
            // belongs to ItemIcons[i]. The costs below use at most two items.
            u.TextCount = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                u.ItemIcons.Add(Image("Item" + (i + 1), cost.transform));
                u.TextCount[i] = Text("Count", u.ItemIcons[i].transform);
            }
            u.GoldText = Text("Gold", cost.transform);
        });
        Button("Enchant", panel.transform, "ENCHANT", Enchanting.Spelling);
        Button("Close", panel.transform, "CLOSE", Enchanting.ClosePanel);

        useArea area = UseArea("Altar", trade, new Vector3(20, 1, 24), "Enchant");
        // MainSpell allows as many levels as the station has cost tables (one per rarity), so three tables for three levels.
        SpellStation altar = Add<SpellStation>(area.gameObject, s =>
        {
            s.AcceptedId = new[] { Axe, Sword };
            // Gold doubles from level to level within a table (10, 20, 40). The first level also
            // doubles from table to table (10, 20, 40).
            s.costSpells = new[]
            {
                new CostSpells { spellItems = new[] { EnchantCost(10, Stone, 2), EnchantCost(20, Stone, 3, Wood, 2), EnchantCost(40, Stone, 5, Wood, 4) } },
                new CostSpells { spellItems = new[] { EnchantCost(20, Stone, 3), EnchantCost(40, Stone, 4, Wood, 2), EnchantCost(80, Stone, 6, Wood, 4) } },
                new CostSpells { spellItems = new[] { EnchantCost(40, Stone, 4), EnchantCost(80, Stone, 6, Wood, 3), EnchantCost(160, Stone, 8, Wood, 6) } },
            };
        });
        UnityEventTools.AddPersistentListener(area.AreaEvent, altar.OpenSpell);
    }

    // Armour is worn while equipped, whatever is in hand, so it is always-equip and comes back equipped on load.
    void BuildArmor()
    {
        // Arguments are defence, then max and min temperature adds. The top gives the most defence
        // (4), and the helmet the most min temperature add (3).
        Armor(Helmet, ArmorTypes.Helmet, 2, 0, 3);
        Armor(Top, ArmorTypes.Top, 4, 2, 5);
        Armor(Trousers, ArmorTypes.Pants, 3, 1, 2);
    }

    void Armor(int itemId, ArmorTypes type, int defence, int maxTempAdd, int minTempAdd)
    {
        Item item = Item(itemId);
        armorItem armor = ScriptableObject.CreateInstance<armorItem>();
        armor.name = item.nameItem;
        armor.itemId = itemId;
        armor.armorType = type;
        armor.Defence = defence;
        armor.MaxTempAdd = maxTempAdd;
        armor.MinTempAdd = minTempAdd;
        // The worn sprite is looked up by the item's name lowercased plus "_worn".
        armor.ArmorSprite = Sprite(item.nameItem.ToLower() + "_worn");
        item.AlwaysEquip = true;
        // The armorItem is passed to its own methods as the stored argument. The left event calls
        // SelectArmor, and the right event calls UnSelectItem.
        UnityEventTools.AddObjectPersistentListener(item.LeftEvent, armor.SelectArmor, armor);
        UnityEventTools.AddObjectPersistentListener(item.RightEvent, armor.UnSelectItem, armor);
    }
}
