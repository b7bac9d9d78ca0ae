/*
 * Builds the tool, world and building content: four particle templates, oak and pine tree prefabs
 * with three placed trees and a bonus spot, six mob prefabs with five placed animals and two
 * bandit spawns, six building prefabs each with a hand item, and the hand tools. BuildTools makes
 * the effects first and passes them down, and BuildTrees returns the oak prefab that the sapling
 * grows into. Templates live under Prefabs, and Place copies them into the scene. Hand objects act
 * through persistent listeners on their item's LeftEvent.
 */
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using static Kit;
using Object = UnityEngine.Object;

// The tools in the hands, the trees, the mobs and their spawns, the buildings and the farming.
public partial class GameScene
{
    /// <summary>
    /// Trees must be built before buildings, because the sapling building needs the oak prefab
    /// BuildTrees returns. Chips go to the axe, blood and impact to the sword, and death to every
    /// mob.
    /// </summary>
    partial void BuildTools()
    {
        GameObject chips = Effect("Chips"), blood = Effect("Blood"), impact = Effect("Impact"), death = Effect("Death");
        GameObject oak = BuildTrees();
        BuildMobs(death);
        BuildBuildings(oak);
        BuildHandTools(chips, blood, impact);
    }

    GameObject Effect(string name)
    {
        GameObject effect = Obj(name, Prefabs.transform);
        Add<ParticleSystem>(effect);
        Add<ParticleSystemRenderer>(effect);
        return effect;
    }

    /// <summary>
    /// A single drop entry with MinCount equal to MaxCount and Chance 100. For example, Drops(Wood,
    /// 3) sets exactly 3 wood.
    /// </summary>
    static DropEnemyOrAnimal[] Drops(int itemId, int count)
    {
        return new[] { new DropEnemyOrAnimal { DropID = itemId, MinCount = count, MaxCount = count, Chance = 100 } };
    }

    // A scene copy of a prefab, named as the editor names it.
    static GameObject Place(GameObject prefab, Transform parent, Vector3 position)
    {
        // Instantiate appends "(Clone)" to the copy's name, so the prefab's name is put back. The
        // position is set after parenting, so it is a world position.
        GameObject go = Object.Instantiate(prefab, parent);
        go.name = prefab.name;
        go.transform.position = position;
        return go;
    }

    // The item's hand object with its durability (AmountItem) and the script that uses it; its PickUp goes on the LeftEvent next.
    T Tool<T>(string name, int itemId, System.Action<T> set) where T : MonoBehaviour
    {
        // AmountItem is added before the tool script, so the set callback can already find it with
        // GetComponent, as the watering can and fertilizer do. The axe passes null for set.
        GameObject hand = HandObject(name, itemId);
        Add<AmountItem>(hand, a => a.IDInventory = itemId);
        return Add(hand, set);
    }

    // Axe and sword: animated, and the item's enchantments reach them through EnchantBuffs.
    void Blade(MonoBehaviour blade, int itemId, UnityAction pickUp)
    {
        // Listeners are added in order: pickUp first, then EnchantBuffs.SetBuffs, both on the same
        // item's LeftEvent.
        Add<Animator>(blade.gameObject);
        EnchantBuffs buffs = Add<EnchantBuffs>(blade.gameObject, e => e.IDInven = itemId);
        UnityEventTools.AddPersistentListener(Item(itemId).LeftEvent, pickUp);
        UnityEventTools.AddPersistentListener(Item(itemId).LeftEvent, buffs.SetBuffs);
    }

    GameObject NewTree(Transform parent, int id, string name, int level, float health, int wood)
    {
        GameObject tree = Obj(name, parent);
        Add<Tree>(tree, t => { t.id = id; t.Name = name; t.Lvl = level; t.maxHealth = health; t.Drop = Drops(Wood, wood); });
        // The trunk box is centred at y 2 and is 4 tall, so it covers y 0 to 4 and is 0.6 m thick,
        // on a child so the tree root has no collider of its own.
        Add<BoxCollider>("Trunk", tree.transform, c => { c.center = new Vector3(0, 2, 0); c.size = new Vector3(0.6f, 4, 0.6f); });
        return tree;
    }

    GameObject BuildTrees()
    {
        GameObject oak = NewTree(TreePrefabs, 0, "Oak", 1, 100, 3);
        GameObject pine = NewTree(TreePrefabs, 1, "Pine", 3, 200, 5);
        // TreeSave goes on the templates, so the placed copies of oak and pine carry it.
        Add<TreeSave>(oak);
        Add<TreeSave>(pine);
        // Placed trees go into the first child of Trees, which has to exist before this runs.
        Transform forest = Trees.GetChild(0);
        Place(oak, forest, new Vector3(6, 0, -4));
        Place(pine, forest, new Vector3(6, 0, 5));
        // The oak with the bonus spot has no TreeSave: a load, which re-creates the saved trees, leaves it and its spot standing.
        GameObject oldOak = NewTree(forest, 0, "OldOak", 1, 100, 3);
        oldOak.transform.position = new Vector3(6, 0, 0);
        // The lambda in NewTree set Name to "OldOak"; it is overwritten here with the display
        // name, while the object keeps the name OldOak.
        oldOak.GetComponent<Tree>().Name = "Old oak";
        // The old oak's trunk spans x 5.7 to 6.3 and y 0 to 4. This 0.2 m wide box at x 5.6 spans
        // 5.5 to 5.7 and y 1.05 to 1.35, so it sits flush against the trunk's -x face. It has no
        // parent and sits at the scene root.
        GameObject bonus = Obj("TreeBonus", null, new Vector3(5.6f, 1.2f, 0));
        Add<BoxCollider>(bonus, c => c.size = new Vector3(0.2f, 0.3f, 0.3f));
        Add<TreeImpact>(bonus, t => t.InAddedTree = oldOak.GetComponent<Tree>());
        return oak;
    }

    GameObject MobPrefab(Transform parent, string name, MobType type, int level, float health, int dmg, int exp, DropEnemyOrAnimal[] drop)
    {
        GameObject mob = Obj(name, parent);
        Add<BoxCollider>(mob, c => { c.center = new Vector3(0, 0.5f, 0); c.size = new Vector3(0.8f, 1, 1.2f); });
        // This 1.6 m trigger sphere is widened to 3.2 for the wolf below.
        Add<SphereCollider>(mob, c => { c.center = new Vector3(0, 0.5f, 0); c.radius = 1.6f; c.isTrigger = true; });
        // The Rigidbody is kinematic, so physics does not push the mob while the NavMeshAgent
        // moves it. A Rigidbody also lets its colliders raise trigger events.
        Add<Rigidbody>(mob, r => r.isKinematic = true);
        Add<NavMeshAgent>(mob, a => a.stoppingDistance = 1);
        Add<AudioSource>(mob);
        Mob stats = Add<Mob>(mob, m => { m.MobName = name; m.mobtype = type; m.Level = level; m.Health = health; m.Dmg = dmg; m.Exp = exp; m.Drop = drop; });
        Set(stats, "TakeDamageSound", Clip("hurt"));
        Add<Animator>("Model", mob.transform);
        GameObject ui = Obj("UI", mob.transform);
        ui.transform.localPosition = new Vector3(0, 1.6f, 0);
        Add<MobUI>(ui, u =>
        {
            u.HealthSlider = Slider("Health", ui.transform, health, health);
            u.LevelText = Text("Level", ui.transform);
            u.MobName = Text("Name", ui.transform);
            Transform icons = Obj("Type", ui.transform).transform;
            u.AngryImage = Image("Angry", icons, "mob_angry").gameObject;
            u.WildImage = Image("Wild", icons, "mob_wild").gameObject;
            u.FriendlyImage = Image("Friendly", icons, "mob_friendly").gameObject;
        });
        return mob;
    }

    void Sounds(MonoBehaviour mob, string name)
    {
        // Clip names are built from the prefix. For example, "wolf" gives wolf_idle, wolf_seek and
        // wolf_attack. They are set by field name on whichever script is passed in.
        Set(mob, "IdleSounds", new[] { Clip(name + "_idle") });
        Set(mob, "SeekSound", Clip(name + "_seek"));
        Set(mob, "Swing", Clip(name + "_attack"));
    }

    void BuildMobs(GameObject death)
    {
        Transform mobs = Obj("Mobs", Prefabs.transform).transform;
        GameObject bandit = MobPrefab(mobs, "Bandit", MobType.Angry, 3, 30, 10, 20, Drops(Arrow, 3));
        Sounds(Add<Enemy>(bandit, e => e.DeadParticle = death), "bandit");
        GameObject wolf = MobPrefab(mobs, "Wolf", MobType.Wild, 2, 20, 5, 10, Drops(Meat, 1));
        Sounds(Add<Wolf>(wolf, w => { w.MaxWolfs = 3; w.FindRange = 15; w.DeadParticle = death; }), "wolf");
        // A wolf stops 3 m from the player: its trigger reaches past that.
        wolf.GetComponent<SphereCollider>().radius = 3.2f;
        GameObject boar = MobPrefab(mobs, "Boar", MobType.Wild, 2, 40, 5, 15, Drops(Meat, 2));
        Add<BoarAI>(boar, b => b.DeadParticle = death);
        GameObject deer = MobPrefab(mobs, "Deer", MobType.Friendly, 1, 10, 0, 10, Drops(Meat, 2));
        Add<deerAI>(deer, d => d.DeadParticle = death);
        GameObject chicken = MobPrefab(mobs, "Chicken", MobType.Friendly, 1, 15, 0, 2, Drops(Meat, 1));
        Add<Chicken>(chicken, c => c.DeadParticle = death);
        GameObject cow = MobPrefab(mobs, "Cow", MobType.Friendly, 1, 30, 0, 5, Drops(Meat, 3));
        Add<CowAI>(cow, c => c.DeadParticle = death);
        // A cow is tame: one under World/Entities is kept by the save as entity 5.
        Add<TamedAnimal>(cow, t => t.EntityID = 5);
        boar.tag = deer.tag = chicken.tag = cow.tag = "NonAgressiveAnimal";
        // Entity and EntiryNames are parallel arrays in the same order. The cow sits at index 5 in
        // both, the same number as its TamedAnimal EntityID.
        Entities.Entity = new[] { bandit, wolf, boar, deer, chicken, cow };
        Entities.EntiryNames = new[] { "Bandit", "Wolf", "Boar", "Deer", "Chicken", "Cow" };

        // Not under World/Entities: the save keeps the animals there and a load adds them again.
        Transform animals = Obj("Animals", World.transform).transform;
        Place(boar, animals, new Vector3(12, 0, -6));
        Place(chicken, animals, new Vector3(-12, 0, 0));
        Place(cow, animals, new Vector3(-12, 0, -6));
        Place(wolf, animals, new Vector3(-25, 0, 25));
        Place(deer, animals, new Vector3(-22, 0, 30));
        // Both spawns use the bandit prefab and the EnemySpawns manager. Only the camp sets
        // reloadTime (30), and only the fort sets FortSpawn.
        Add<EnemySpawn>(Obj("Camp", SpawnParent, new Vector3(60, 0, -60)), s => { s.EnemyPrefab = bandit; s.Player = Player.transform; s.ESM = EnemySpawns; s.reloadTime = 30; });
        Add<EnemySpawn>(Obj("Fort", SpawnParent, new Vector3(-80, 0, -80)), s => { s.EnemyPrefab = bandit; s.Player = Player.transform; s.ESM = EnemySpawns; s.FortSpawn = true; });
    }

    GameObject BuildingPrefab(Transform parent, string name, int id, int itemId, Vector3 scale, string tag = "Untagged")
    {
        GameObject build = Obj(name, parent);
        build.tag = tag;
        build.transform.localScale = scale;
        Add<BoxCollider>(build);
        Add<Rigidbody>(build);
        Add<building>(build, b => { b.id = id; b.ItemID = itemId; b.Health = 100; b.AllowTag = "Ground"; });
        Add<MeshRenderer>("Preview", build.transform, r => r.material = Material("green"));
        BuildItem(name, itemId, id);
        return build;
    }

    void BuildItem(string name, int itemId, int buildingId)
    {
        buildItem item = Add<buildItem>(HandObject(name, itemId));
        Set(item, "id", buildingId);
        Set(item, "idInventory", itemId);
        UnityEventTools.AddPersistentListener(Item(itemId).LeftEvent, item.CreateBuild);
    }

    // A use area that the building switches on once it is built.
    useArea UseArea(Transform parent, string name, float radius)
    {
        GameObject zone = Obj(name, parent);
        zone.tag = "IgnoreRaycast";
        Add<SphereCollider>(zone, c => { c.radius = radius; c.isTrigger = true; c.enabled = false; });
        return Add<useArea>(zone, a => { a.AreaName = name; a.enabled = false; });
    }

    void BuildBuildings(GameObject oak)
    {
        Transform prefabs = Obj("Buildings", Prefabs.transform).transform;
        GameObject bedBuilding = BuildingPrefab(prefabs, "Bed", 0, BedItem, new Vector3(1, 0.5f, 2), "Bed");
        // The local position is scaled by the bed's (1, 0.5, 2) scale, so the Spawn point sits 1.5
        // m along x and 1 m above the bed's origin, not 2.
        Obj("Spawn", bedBuilding.transform).transform.localPosition = new Vector3(1.5f, 2, 0);
        useArea sleep = UseArea(bedBuilding.transform, "Sleep", 1);
        UnityEventTools.AddPersistentListener(sleep.AreaEvent, Add<bed>(sleep.gameObject).Sleep);

        GameObject chest = BuildingPrefab(prefabs, "Chest", 1, ChestItem, new Vector3(1, 1, 1), "Chest");
        GameObject storage = Obj("Storage", chest.transform);
        Add<AudioSource>(storage);
        Set(Add<Create>(storage, c => c.CountCells = 9), "OpenSound", Clip("chest"));

        GameObject workstation = BuildingPrefab(prefabs, "Workstation", 2, WorkstationItem, new Vector3(1.5f, 1, 1));
        useArea work = UseArea(workstation.transform, "Workstation", 1.5f);
        Add<WorkStationBuild>(work.gameObject);
        // The buildable workstation reuses the recipe array of the Workstation field, which
        // BuildCrafting assigns. That field has to be set before this line runs; the array is
        // shared, not copied.
        UnityEventTools.AddPersistentListener(work.AreaEvent, Add<workstation>(work.gameObject, w => w.recipe = Workstation.recipe).OpenWorkstation);

        GameObject seedBed = BuildingPrefab(prefabs, "SeedBed", 3, SeedBed, new Vector3(1, 0.3f, 1));
        Transform crop = Obj("Crop", seedBed.transform).transform;
        // On a seed bed 0.3 tall, local y 1.4 puts the crop spawn point 0.42 m above the bed's
        // origin.
        crop.localPosition = new Vector3(0, 1.4f, 0);
        Plant plant = Add<Plant>(seedBed, p => p.TimeToGrow = 20);
        Set(plant, "PlantItemID", Carrot);
        Set(plant, "SpawnPoint", crop);

        GameObject sapling = BuildingPrefab(prefabs, "Sapling", 4, Sapling, new Vector3(0.4f, 1, 0.4f));
        // After TimeToBoost 30, the sapling's tree is the oak prefab, to be placed under NewTrees.
        Add<SmallTree>(sapling, s => { s.TreePrefab = oak; s.TreeParent = NewTrees; s.TimeToBoost = 30; });

        GameObject door = BuildingPrefab(prefabs, "Door", 5, DoorItem, new Vector3(1, 2, 0.2f));
        Add<Animator>(door);
        // Unlike the bed and workstation areas, the door's useArea sits on the building itself and
        // is not created disabled.
        useArea open = Add<useArea>(door, a => a.AreaName = "Door");
        UnityEventTools.AddPersistentListener(open.AreaEvent, Add<Door>(door).DoorOpen);

        // Array order matches the building ids 0 to 5 given above, so buildings[id] is the prefab
        // with that id.
        BuildingPrefabs.buildings = new[] { bedBuilding, chest, workstation, seedBed, sapling, door };
        // The site is tagged Ground, the AllowTag every building gets, and c.tag sets the object's
        // tag. The 6 x 0.2 x 6 box centred at y 0.1 spans y 0 to 0.2 around (0, -15).
        Add<BoxCollider>("BuildSite", World.transform, c => { c.tag = "Ground"; c.size = new Vector3(6, 0.2f, 6); c.transform.position = new Vector3(0, 0.1f, -15); });
    }

    void BuildHandTools(GameObject chips, GameObject blood, GameObject impact)
    {
        GameObject tip = Obj("TreeTooltip", Canvas.transform, false);
        Text("Name", tip.transform);
        Text("Hp", tip.transform);
        Text("Level", tip.transform);
        Slider("Health", tip.transform);
        Axe axe = Tool<Axe>("Axe", Axe, null);
        Set(axe, "Attack", 25f);
        Set(axe, "Streng", 2);
        Set(axe, "TreeToolTip", tip);
        Set(axe, "Particle", chips);
        Set(axe, "Attacking", Clip("chop"));
        Set(axe, "BonusAttacking", Clip("chop_bonus"));
        Set(axe, "FailidAttack", Clip("chop_fail"));
        Set(axe, "Swing", Clip("swing"));
        Set(axe, "DestroyingTree", Clip("tree_fall"));
        Blade(axe, Axe, axe.PickUp);

        Sword sword = Tool<Sword>("Sword", Sword, s => { s.BloodParticle = blood; s.ImpactParticle = impact; });
        Set(sword, "Dmg", 10);
        // The sword plays through the Holder's AudioSource rather than an AudioSource of its own.
        Set(sword, "AU", Holder.GetComponent<AudioSource>());
        Set(sword, "Swing", Clip("swing"));
        Blade(sword, Sword, sword.PickUp);

        GameObject shot = Obj("FlyingArrow", Prefabs.transform);
        Add<BoxCollider>(shot, c => c.size = new Vector3(0.05f, 0.05f, 0.6f));
        Add<Rigidbody>(shot);
        Add<arrow>(shot);
        bow bow = Tool<bow>("Bow", Bow, b =>
        {
            b.Damage = 15;
            b.StretchingPower = 30;
            b.ArrowInventoryId = Arrow;
            b.arrowPrefab = shot;
            b.AttackKey = KeyCode.Mouse0;
            b.StretchingKey = KeyCode.Mouse1;
        });
        bow.ArrowSpawn = Obj("ArrowSpawn", bow.transform).transform;
        bow.ArrowSpawn.localPosition = new Vector3(0, 0, 1);
        Set(bow, "ArrowReleseSound", Clip("bow_release"));
        Set(bow, "BowImpactSound", Clip("bow_draw"));
        // The bow does not go through Blade: it gets no Animator or EnchantBuffs, only PickUP on
        // its LeftEvent. The altar's accepted ids list only the axe and sword.
        UnityEventTools.AddPersistentListener(Item(Bow).LeftEvent, bow.PickUP);

        // amount is found with GetComponent because Tool added AmountItem before running this
        // callback. The fertilizer bag does the same.
        Watering can = Tool<Watering>("WateringCan", WateringCan, w => { w.Water = 20; w.IdInInventory = WateringCan; w.amount = w.GetComponent<AmountItem>(); });
        UnityEventTools.AddPersistentListener(Item(WateringCan).LeftEvent, can.PickUp);
        Fertilizer bag = Tool<Fertilizer>("Fertilizer", FertilizerBag, f => { f.FertilizerLevel = 10; f.IdInInventory = FertilizerBag; f.amount = f.GetComponent<AmountItem>(); });
        UnityEventTools.AddPersistentListener(Item(FertilizerBag).LeftEvent, bag.PickUp);
    }
}
