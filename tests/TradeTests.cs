/*
 * Drives the game through a scripted Play session to check crafting, chests, the treasure chest,
 * the shop, selling, repair, enchanting and armour. Each test starts a new game and issues string
 * commands through Do and Console. It then reads back inventory stacks, component fields and the
 * text that Shown and Screen report for the canvas. On a fresh game, PickWoodAndStone leaves three
 * wood in Slot1 and one stone in Slot2, as the later assertions show. Slot names are one-based
 * while Inventory.item is zero-based, so SlotN is item[N-1].
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameScene;

// Jobs 9-15: crafting, chests and the treasure chest, the shop, selling, repair, enchanting and armour.
public class TradeTests
{
    /// <summary>
    /// Sums countItem over every inventory stack with that id, so an item split across several
    /// slots counts together, and an absent id gives 0.
    /// </summary>
    static int Count(Play play, int id) { return play.One<Inventory>().item.Where(i => i.id == id).Sum(i => i.countItem); }
    static int Money(Play play) { return play.One<Inventory>().money; }

    /// <summary>
    /// Builds n copies of one command, so repeated clicks or additem lines can be passed as one
    /// array.
    /// </summary>
    static string[] Times(int n, string command) { return Enumerable.Repeat(command, n).ToArray(); }

    /// <summary>
    /// On a new game this is the starting stock of three wood and one stone that the crafting,
    /// chest and sell tests rely on.
    /// </summary>
    static Play PickWoodAndStone(Play play)
    {
        return play.Do("goto World/Items/Wood(Clone)", "key E", "goto World/Items/Stone(Clone)", "key E");
    }

    [Fact]
    public void CraftingByHandTakesTheNeedsAndGivesTheItem()
    {
        using var play = PickWoodAndStone(new Play().NewGame());
        play.Do("key C");
        // Recipe 0's first need is green because it is held, and recipe 1's first need is red
        // because it is not.
        Assert.Equal(Color.green, play.Get<Image>("Canvas/Crafting/Panel/Recipes/0/Needs/Viewport/Content/0").color);
        Assert.Equal(Color.red, play.Get<Image>("Canvas/Crafting/Panel/Recipes/1/Needs/Viewport/Content/0").color);
        // "COUNT:3/1" reads as three held against one needed.
        Assert.Equal("Canvas/Crafting/Panel/Needs/NeedCraft(Clone)/Count: \"COUNT:3/1\"", play.Shown("Canvas/Crafting/Panel/Needs/NeedCraft(Clone)/Count"));

        // The half-second wait lands inside the craft, so progress is still shown. Another 0.7 s
        // (1.2 in all) passes its end.
        play.Do("click Canvas/Crafting/Panel/Craft", "wait 0.5");
        Assert.NotNull(play.Shown("Canvas/Crafting/Panel/Progress"));
        play.Do("wait 0.7");
        Assert.Null(play.Shown("Canvas/Crafting/Panel/Progress"));
        // The arrow recipe took one wood and the single stone: 3 wood become 2, 1 stone becomes 0,
        // and five arrows are made.
        Assert.Equal((2, 0, 5), (Count(play, Wood), Count(play, Stone), Count(play, Arrow)));

        play.Do("click Canvas/Crafting/Panel/Close");
        Assert.False(play.Find("Canvas/Crafting/Panel").activeSelf);
        play.Do("key C");
        Assert.True(play.Find("Canvas/Crafting/Panel").activeSelf);
        // Escape here closes crafting only; the last assertion checks that it did not also open
        // the pause menu.
        play.Do("key Escape");
        Assert.False(play.Find("Canvas/Crafting/Panel").activeSelf);
        Assert.False(play.Find("Canvas/Pause/Panel").activeSelf);
    }

    [Fact]
    public void CraftingCountsAlternativesKeepsToolNeedsAndRefusesTooFew()
    {
        using var play = new Play().NewGame().Console("additem 7", "additem 7", "additem 3", "additem 1", "additem 1");
        // Hand recipe 1 uses up both meat (item 7) for one fertilizer bag.
        play.Do("key C", "click Canvas/Crafting/Panel/Recipes/1", "click Canvas/Crafting/Panel/Craft", "wait 1.2", "key Escape");
        Assert.Equal((0, 1), (Count(play, Meat), Count(play, FertilizerBag)));

        play.Do("goto World/Trade/Workstation");
        Assert.Equal("Canvas/UsePrompt/Name: \"Workstation\"", play.Shown("Canvas/UsePrompt/Name"));
        // F at the workstation opens its own recipes. Its recipe 1 takes both wood (item 1) but
        // leaves the axe (item 3), so the axe is a tool need that is kept. This craft needs the
        // longer 2.2 s wait.
        play.Do("key F", "click Canvas/Crafting/Panel/Recipes/1", "click Canvas/Crafting/Panel/Craft", "wait 2.2");
        Assert.Equal((0, 1, 1), (Count(play, Wood), Count(play, GameScene.Axe), Count(play, Bow)));

        // With no wood left, the same recipe is refused with an error and no second bow appears.
        play.Do("click Canvas/Crafting/Panel/Craft");
        Assert.Equal("Canvas/Crafting/Panel/Error: \"Not enough materials\"", play.Shown("Canvas/Crafting/Panel/Error"));
        Assert.Equal(1, Count(play, Bow));

        // The needs spread over stacks smaller than the need: every one of them is taken.
        play.Do("key Escape").Console("additem 20", "additem 7");
        play.Do("key C", "click Canvas/Crafting/Panel/Recipes/1", "click Canvas/Crafting/Panel/Craft", "wait 1.2");
        // Both the carrot and the meat are used up, and the bag count goes from 1 to 2.
        Assert.Equal((0, 0, 2), (Count(play, Carrot), Count(play, Meat), Count(play, FertilizerBag)));
    }

    [Fact]
    public void ChestTakesItemsMovesThemAndGivesThemBack()
    {
        using var play = PickWoodAndStone(new Play().NewGame());
        // The 0.2 s wait lets the world tooltip appear at the chest.
        play.Do("goto World/Trade/Chest", "wait 0.2");
        Assert.Equal("Canvas/WorldTooltip/Chest/Text: \"Open the chest [E]\"", play.Shown("Canvas/WorldTooltip/Chest/Text"));
        // Moving the wood from cell 2 on to cell 5 leaves cell 2 empty, with id 0.
        play.Do("key E", "wait 0.1", "drag Canvas/Chest/Panel/Inventory/Slot1 Canvas/Chest/Panel/Cells/2", "drag Canvas/Chest/Panel/Cells/2 Canvas/Chest/Panel/Cells/5");
        Assert.Equal("Canvas/Chest/Panel/Cells/Cell(Clone)/Icon/Count: \"3\"", play.Shown("Canvas/Chest/Panel/Cells/Cell(Clone)/Icon/Count"));
        // Chest contents live on the Create component of the Storage child, indexed by cell
        // number.
        Create chest = play.Find("World/Trade/Chest/Storage").GetComponent<Create>();
        Assert.Equal((0, Wood, 3), (chest.items[2].id, chest.items[5].id, chest.items[5].countItem));
        play.Do("enter Canvas/Chest/Panel/Cells/5");
        Assert.Equal("Canvas/Tooltip/Panel/Name: \"Name:Wood\"", play.Shown("Canvas/Tooltip/Panel/Name"));

        // Dropping back into Slot4 puts the three wood at item[3] and empties chest cell 5.
        play.Do("drag Canvas/Chest/Panel/Cells/5 Canvas/Chest/Panel/Inventory/Slot4", "key Escape");
        Assert.Equal((0, 3), (chest.items[5].id, play.One<Inventory>().item[3].countItem));
        Assert.False(play.Find("Canvas/Chest/Panel").activeSelf);
    }

    [Fact]
    public void ChestAndSellCellsStackOnlyLikeItems()
    {
        using var play = PickWoodAndStone(new Play().NewGame());
        Inventory inventory = play.One<Inventory>();
        play.Do("goto World/Trade/Chest", "wait 0.2", "key E", "wait 0.1", "drag Canvas/Chest/Panel/Inventory/Slot1 Canvas/Chest/Panel/Cells/0", "key Escape");
        play.Console("additem 1");
        // The added wood lands in Slot1 and stacks onto cell 0, so 3 + 1 = 4. The stone from Slot2
        // is refused and stays at item[1].
        play.Do("key E", "wait 0.1", "drag Canvas/Chest/Panel/Inventory/Slot1 Canvas/Chest/Panel/Cells/0", "drag Canvas/Chest/Panel/Inventory/Slot2 Canvas/Chest/Panel/Cells/0");
        Create chest = play.Find("World/Trade/Chest/Storage").GetComponent<Create>();
        Assert.Equal((Wood, 4, Stone), (chest.items[0].id, chest.items[0].countItem, inventory.item[1].id));
        // Dragging the wood stack onto the stone's slot is refused as well, so neither item moves.
        play.Do("drag Canvas/Chest/Panel/Cells/0 Canvas/Chest/Panel/Inventory/Slot2", "key Escape");
        Assert.Equal((Wood, Stone), (chest.items[0].id, inventory.item[1].id));

        play.Do("goto World/Trade/Market", "key F", "wait 0.1", "drag Canvas/Sell/Panel/Inventory/Slot2 Canvas/Sell/Panel/Cells/Cell1");
        play.Do("key Escape").Console("additem 1");
        // The new wood does not stack with the stone in sell cell 1. Dragging the stone back onto
        // the wood slot leaves both in place, so the gold shown is the stone's alone, +3.
        play.Do("key F", "wait 0.1", "drag Canvas/Sell/Panel/Inventory/Slot1 Canvas/Sell/Panel/Cells/Cell1", "drag Canvas/Sell/Panel/Cells/Cell1 Canvas/Sell/Panel/Inventory/Slot1");
        Assert.Equal((Stone, Wood), (play.One<sell>().items[0].id, inventory.item[0].id));
        Assert.Equal("Canvas/Sell/Panel/Gold: \"Gold:+3\"", play.Shown("Canvas/Sell/Panel/Gold"));
    }

    [Fact]
    public void TreasureChestOpensOnlyWithItsKeyAndFillsFromItsDrops()
    {
        using var play = new Play().NewGame();
        Create treasure = play.Find("World/Treasures/Ruins/Treasure/Storage").GetComponent<Create>();
        // Without a key, E neither opens the panel nor sets Open.
        play.Do("goto World/Treasures/Ruins/Treasure", "wait 0.2", "key E", "wait 0.1");
        Assert.False(play.Find("Canvas/Chest/Panel").activeSelf);
        Assert.False(treasure.GetComponent<Treasure>().Open);

        // Two keys (item 11) are given so the count can show that opening uses exactly one.
        play.Console("additem 11", "additem 11");
        play.Do("key E", "wait 0.1");
        Assert.True(play.Find("Canvas/Chest/Panel").activeSelf);
        Assert.Equal(1, Count(play, TreasureKey));
        // Every cell of the treasure holds either 5 to 10 arrows or 2 to 4 stone, whatever the
        // roll.
        Assert.All(treasure.items, i => Assert.True(i.id == Arrow && i.countItem >= 5 && i.countItem <= 10 || i.id == Stone && i.countItem >= 2 && i.countItem <= 4));

        // Reopening a treasure that is already open costs no further key.
        play.Do("key Escape", "key E", "wait 0.1");
        Assert.True(play.Find("Canvas/Chest/Panel").activeSelf);
        Assert.Equal(1, Count(play, TreasureKey));
    }

    [Fact]
    public void ShopSellsItsGoodsForGold()
    {
        // 50 gold covers the 40-gold key once but not twice.
        using var play = new Play().NewGame().Console("money 50");
        play.Do("goto World/Trade/Trader", "key F", "wait 0.1");
        Assert.Equal(5, play.Find("Canvas/Shop/Panel/Goods").transform.childCount);
        Assert.Equal(new[] { "Key", "Opens a treasure chest", "COST:40 GOLD" }, new[] { "Name", "Description", "Cost" }.Select(t => play.Get<Text>("Canvas/Shop/Panel/Goods/3/" + t).text));
        Assert.Equal("key", play.Get<Image>("Canvas/Shop/Panel/Goods/3/Icon").sprite.name);

        play.Do("click Canvas/Shop/Panel/Goods/3/Buy");
        // 50 - 40 = 10 gold left, and one key.
        Assert.Equal((10, 1), (Money(play), Count(play, TreasureKey)));
        // The newest popup is the last child under Popups.
        Text popup = play.Find("Canvas/Gold/Popups").transform.Cast<Transform>().Last().GetComponent<Text>();
        Assert.Equal(("-40GOLD", Color.red), (popup.text, popup.color));
        // With 10 gold the second purchase is refused and nothing changes.
        play.Do("click Canvas/Shop/Panel/Goods/3/Buy");
        Assert.Equal((10, 1), (Money(play), Count(play, TreasureKey)));

        play.Do("key Escape");
        Assert.False(play.Find("Canvas/Shop/Panel").activeSelf);
        // Closing the shop also clears the static flag that marks another panel as open.
        Assert.False(Inventory.AnotherPanelOpen);
    }

    [Fact]
    public void SellCellsShowTheGoldAndPayOnConfirm()
    {
        using var play = PickWoodAndStone(new Play().NewGame());
        // Three wood in cell 1 and one stone in cell 2 sum to +9.
        play.Do("goto World/Trade/Market", "key F", "wait 0.1", "drag Canvas/Sell/Panel/Inventory/Slot1 Canvas/Sell/Panel/Cells/Cell1", "drag Canvas/Sell/Panel/Inventory/Slot2 Canvas/Sell/Panel/Cells/Cell2");
        Assert.Equal("Canvas/Sell/Panel/Gold: \"Gold:+9\"", play.Shown("Canvas/Sell/Panel/Gold"));
        Assert.Equal("Canvas/Sell/Panel/Cells/Cell1/Icon/Count: \"3\"", play.Shown("Canvas/Sell/Panel/Cells/Cell1/Icon/Count"));

        play.Do("drag Canvas/Sell/Panel/Cells/Cell2 Canvas/Sell/Panel/Inventory/Slot5");
        // Moving the stone out to Slot5 drops the total by 3, so the three wood alone are worth 6.
        Assert.Equal("Canvas/Sell/Panel/Gold: \"Gold:+6\"", play.Shown("Canvas/Sell/Panel/Gold"));
        // Confirm pays only for what is in the cells: money is 6, the wood is gone and the stone
        // is still held.
        play.Do("click Canvas/Sell/Panel/Confirm");
        Assert.Equal((6, 0, 1), (Money(play), Count(play, Wood), Count(play, Stone)));
        // After paying, every sell cell is emptied to id 0.
        Assert.All(play.One<sell>().items, i => Assert.Equal(0, i.id));

        play.Do("click Canvas/Sell/Panel/Close");
        Assert.False(play.Find("Canvas/Sell/Panel").activeSelf);
    }

    [Fact]
    public void RepairStationRepairsAWornItemForGold()
    {
        using var play = new Play().NewGame().Do("goto World/Items/WornAxe", "key E").Console("money 20");
        play.Do("goto World/Trade/Anvil", "key F", "wait 0.1", "drag Canvas/Repair/Panel/Inventory/Slot1 Canvas/Repair/Panel/Cell");
        // Durability shown here is the item's Damage against its maximum.
        Assert.Equal("Canvas/Repair/Panel/Cell/Durability: 20/50", play.Shown("Canvas/Repair/Panel/Cell/Durability"));
        // Restoring the 30 missing points is priced at 15 gold.
        Assert.Equal("Canvas/Repair/Panel/Cost: \"15\"", play.Shown("Canvas/Repair/Panel/Cost"));

        // Repair leaves 20 - 15 = 5 gold and fills durability to 50.
        play.Do("click Canvas/Repair/Panel/Repair");
        Assert.Equal(5, Money(play));
        Assert.Equal("Canvas/Repair/Panel/Cell/Durability: 50/50", play.Shown("Canvas/Repair/Panel/Cell/Durability"));
        play.Do("drag Canvas/Repair/Panel/Cell Canvas/Repair/Panel/Inventory/Slot2", "click Canvas/Repair/Panel/Close");
        Assert.Equal((GameScene.Axe, 50), (play.One<Inventory>().item[1].id, play.One<Inventory>().item[1].itemDmg.Damage));
        Assert.False(play.Find("Canvas/Repair/Panel").activeSelf);

        // A second item dropped on the filled cell stays where it was.
        play.Console("additem 4").Do("key F", "wait 0.1", "drag Canvas/Repair/Panel/Inventory/Slot1 Canvas/Repair/Panel/Cell", "drag Canvas/Repair/Panel/Inventory/Slot2 Canvas/Repair/Panel/Cell");
        Assert.Equal((GameScene.Axe, GameScene.Sword), (play.One<Inventory>().item[1].id, play.One<MainRepair>().RepairCell.RepairItem.id));
    }

    [Fact]
    public void EnchantingRaisesTheLevelForItsCostUpToTheLast()
    {
        // Gives 70 gold, ten stone (item 2) and six wood, exactly what three levels cost.
        using var play = new Play().NewGame().Do("goto World/Items/WornAxe", "key E").Console(new[] { "money 70" }.Concat(Times(10, "additem 2")).Concat(Times(6, "additem 1")).ToArray());
        play.Do("goto World/Trade/Altar", "key F", "wait 0.1", "drag Canvas/Enchant/Panel/Inventory/Slot1 Canvas/Enchant/Panel/Cell");
        // Level 0 costs two stone and 10 gold.
        Assert.Equal("Canvas/Enchant/Panel/Cell/Level: [enchant_0]", play.Shown("Canvas/Enchant/Panel/Cell/Level"));
        Assert.Equal(new[] { "Canvas/Enchant/Panel/Cost/Item1: [stone]", "Canvas/Enchant/Panel/Cost/Item1/Count: \"2\"", "Canvas/Enchant/Panel/Cost/Gold: \"10\"" },
            play.Screen().Where(l => l.StartsWith("Canvas/Enchant/Panel/Cost/")));

        play.Do("click Canvas/Enchant/Panel/Enchant");
        // 70 - 10 = 60 gold and 10 - 2 = 8 stone.
        Assert.Equal((60, 8), (Money(play), Count(play, Stone)));
        // From level 1 on, the cost also names wood.
        Assert.Equal("Canvas/Enchant/Panel/Cost/Item2: [wood]", play.Shown("Canvas/Enchant/Panel/Cost/Item2"));
        play.Do("click Canvas/Enchant/Panel/Enchant", "click Canvas/Enchant/Panel/Enchant");
        // Levels 2 and 3 together use the remaining 60 gold, 8 stone and 6 wood.
        Assert.Equal((0, 0, 0), (Money(play), Count(play, Stone), Count(play, Wood)));
        Assert.Equal("Canvas/Enchant/Panel/Cell/Level: [enchant_3]", play.Shown("Canvas/Enchant/Panel/Cell/Level"));

        play.Do("drag Canvas/Enchant/Panel/Cell Canvas/Enchant/Panel/Inventory/Slot1", "click Canvas/Enchant/Panel/Close");
        Item axe = play.One<Inventory>().item[0];
        // Over three levels the worn axe went from 20/50 to 40/70.
        Assert.Equal((GameScene.Axe, 3, 40, 70), (axe.id, axe.spells.SpellLevel, axe.itemDmg.Damage, axe.itemDmg.MaxDamage));

        // The axe's rarity with two levels only: a second item stays out of the filled cell, the last level ends there, a full item is refused.
        SpellStation altar = play.One<SpellStation>();
        // Trimming costSpells[0] to two entries caps that rarity at level 2.
        altar.costSpells[0].spellItems = altar.costSpells[0].spellItems.Take(2).ToArray();
        // A fresh axe lands in Slot2 and a sword in Slot3, along with 30 gold, five stone and two
        // wood.
        play.Console(new[] { "money 30", "additem 3", "additem 4" }.Concat(Times(5, "additem 2")).Concat(Times(2, "additem 1")).ToArray());
        play.Do("key F", "wait 0.1", "drag Canvas/Enchant/Panel/Inventory/Slot2 Canvas/Enchant/Panel/Cell", "drag Canvas/Enchant/Panel/Inventory/Slot3 Canvas/Enchant/Panel/Cell");
        // The sword is refused by the filled cell and stays at item[2].
        Assert.Equal(GameScene.Sword, play.One<Inventory>().item[2].id);
        // The third click finds no further level, so the axe stops at 2 with all 30 gold spent.
        play.Do(Times(3, "click Canvas/Enchant/Panel/Enchant"));
        Assert.Equal("Canvas/Enchant/Panel/Cell/Level: [enchant_2]", play.Shown("Canvas/Enchant/Panel/Cell/Level"));
        // Dragging the level-2 axe back onto the cell is refused, so it stays at item[1].
        play.Do("drag Canvas/Enchant/Panel/Cell Canvas/Enchant/Panel/Inventory/Slot2", "drag Canvas/Enchant/Panel/Inventory/Slot2 Canvas/Enchant/Panel/Cell");
        Assert.Equal((GameScene.Axe, 2, 0), (play.One<Inventory>().item[1].id, play.One<Inventory>().item[1].spells.SpellLevel, Money(play)));
        // The log must show no exception from clicking past the last level or dropping a full
        // item.
        Assert.DoesNotContain("Exception", play.Log);
    }

    [Fact]
    public void StationsRefuseOtherItemsAndTooLittleGoldOrItems()
    {
        // The worn axe is picked up first and takes Slot1, so the wood lands in Slot2 and the
        // stone in Slot3.
        using var play = PickWoodAndStone(new Play().NewGame().Do("goto World/Items/WornAxe", "key E"));
        // Wood is not taken by the repair cell, so nothing is inserted.
        play.Do("goto World/Trade/Anvil", "key F", "wait 0.1", "drag Canvas/Repair/Panel/Inventory/Slot2 Canvas/Repair/Panel/Cell");
        Assert.False(play.One<MainRepair>().RepairCell.InsertedItem);
        // With no gold the repair is refused and durability stays at 20.
        play.Do("drag Canvas/Repair/Panel/Inventory/Slot1 Canvas/Repair/Panel/Cell", "click Canvas/Repair/Panel/Repair");
        Assert.Equal(20, play.One<MainRepair>().RepairCell.RepairItem.itemDmg.Damage);
        play.Do("drag Canvas/Repair/Panel/Cell Canvas/Repair/Panel/Inventory/Slot1", "key Escape");

        // 10 gold meets the level-0 gold cost, but the single stone is short of the two needed.
        // Item 5 goes to Slot4.
        play.Console("money 10", "additem 5");
        play.Do("goto World/Trade/Altar", "key F", "wait 0.1", "drag Canvas/Enchant/Panel/Inventory/Slot4 Canvas/Enchant/Panel/Cell");
        // Item 5 is refused by the altar cell.
        Assert.False(play.One<MainSpell>().SpellCell.InsertedItem);
        play.Do("drag Canvas/Enchant/Panel/Inventory/Slot1 Canvas/Enchant/Panel/Cell", "click Canvas/Enchant/Panel/Enchant");
        // The enchant is refused for lack of stone: the level stays 0 and no gold is taken.
        Assert.Equal((0, 10), (play.One<MainSpell>().SpellCell.SpellingItem.spells.SpellLevel, Money(play)));
    }

    [Fact]
    public void ArmourChangesDefenceTemperatureAndIconsAndOneOfAKindIsWorn()
    {
        // Slot1 gets item 8 (the helmet) and Slot2 item 9 (the jacket). Slot3 gets a second item
        // 8, and Slot4 the two meat.
        using var play = new Play().NewGame().Console("additem 8", "additem 9", "additem 8", "additem 7", "additem 7");
        Temperature temperature = play.One<Temperature>();
        // The bounds are captured before equipping so the changes can be checked as offsets.
        float min = temperature.MinTemperature, max = temperature.MaxTemperature;
        // The DEF text is armour, food buff (meat: +5) and perks on every path: eat, equip, unequip, open, buff run out.
        play.Do("key Alpha4", "key Mouse0", "key Tab", "rclick Canvas/Inventory/Slots/Slot1", "click Canvas/AnswerPanel/Equip", "rclick Canvas/Inventory/Slots/Slot2", "click Canvas/AnswerPanel/Equip");
        Assert.Equal("Canvas/Inventory/Stats/Defence: \"DEF:11\"", play.Shown("Canvas/Inventory/Stats/Defence"));
        // Together the two pieces lower the minimum by 8 and raise the maximum by 2.
        Assert.Equal((min - 8, max + 2), (temperature.MinTemperature, temperature.MaxTemperature));
        Assert.Equal("Canvas/Inventory/Armor/Helmet: [helmet_worn]", play.Shown("Canvas/Inventory/Armor/Helmet"));
        Assert.Equal("Canvas/Inventory/Armor/Top: [jacket_worn]", play.Shown("Canvas/Inventory/Armor/Top"));

        play.Do("rclick Canvas/Inventory/Slots/Slot2");
        Assert.Equal("UNEQUIP", play.Get<Text>("Canvas/AnswerPanel/Equip/EquipText").text);
        play.Do("click Canvas/AnswerPanel/Equip");
        // Removing the jacket drops DEF from 11 to 7, moves the minimum back by 5 and takes its +2
        // off the maximum, so the jacket gives 4 DEF.
        Assert.Equal("Canvas/Inventory/Stats/Defence: \"DEF:7\"", play.Shown("Canvas/Inventory/Stats/Defence"));
        Assert.Equal((min - 3, max), (temperature.MinTemperature, temperature.MaxTemperature));
        // The emptied top slot is hidden by zero alpha rather than removed.
        Assert.Equal(0, play.Get<Image>("Canvas/Inventory/Armor/Top").color.a);

        food food = play.One<food>();
        food.Health = 50;
        // Eating the second meat while the buff runs leaves DEF at 7, so the buff does not stack.
        play.Do("key Tab", "key Alpha4", "key Mouse0", "key Tab");
        Assert.Equal("Canvas/Inventory/Stats/Defence: \"DEF:7\"", play.Shown("Canvas/Inventory/Stats/Defence"));
        food.TakeDamage(10);
        // From 50, eating the meat and then taking 10 damage leave health at 67.
        Assert.Equal(67, food.Health);
        play.Do("wait 31");
        // After 31 seconds the meat's +5 has run out: 7 - 5 = 2, the helmet and perks alone.
        Assert.Equal("Canvas/Inventory/Stats/Defence: \"DEF:2\"", play.Shown("Canvas/Inventory/Stats/Defence"));

        // A second helmet cannot be worn while one already is.
        play.Do("rclick Canvas/Inventory/Slots/Slot3", "click Canvas/AnswerPanel/Equip");
        Assert.False(play.One<Inventory>().item[2].Equiped);
    }
}
