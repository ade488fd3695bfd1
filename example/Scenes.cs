/*
 * The engine's part of the game: the "game" and "menu" scenes, built as the editor's scene files
 * would hold them, and registered with the stand-in engine. Sprites and prefabs are blank
 * placeholders; all behaviour is the game's own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers the two scene builders and the helpers that assemble the scenes; only BuildGame and
/// BuildMenu are reachable from outside, through the names given to Host.RegisterScene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before Host.LoadScene, because the scene name passed there is looked up among the
    /// builders registered here.
    /// </summary>
    public static void Register()
    {
        // The name "game" is the one Program loads; BuildGame then runs to fill that scene.
        Host.RegisterScene("game", BuildGame);
        Host.RegisterScene("menu", BuildMenu);
    }

    /// <summary>
    /// The menu scene holds a single object with its MenuManager and nothing else.
    /// </summary>
    static void BuildMenu()
    {
        new GameObject("MenuManager").AddComponent<MenuManager>();
    }

    /// <summary>
    /// Every object in both scenes comes through here; parent defaults to none, making a root
    /// object.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as they are
        // rather than preserving its world placement, so later localPosition values are relative
        // to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // The active flag is set before any component is added, so an object made with false gets
        // all its components while already inactive.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each call creates a fresh object named name under parent and returns only the added
    /// component, so the object is reached through its gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text AddText(string name, GameObject parent) { return Add<Text>(name, parent); }
    static Image AddImage(string name, GameObject parent) { return Add<Image>(name, parent); }

    /// <summary>
    /// The fill Image sits on the bar's own object, not on a child, so the bar and its fill share
    /// one transform.
    /// </summary>
    static StatBar AddBar(string name, GameObject parent)
    {
        StatBar bar = Add<StatBar>(name, parent);
        bar.fill = bar.gameObject.AddComponent<Image>();
        return bar;
    }

    // An inventory entry: the item with its background, icon and count.
    static GameObject ItemPrefab()
    {
        // The root carries the background Image, a CanvasGroup and the InventoryItem; the icon and
        // count are children found by name.
        GameObject item = Host.NewPrefab("Item");
        item.AddComponent<Image>();
        item.AddComponent<CanvasGroup>();
        item.AddComponent<InventoryItem>();
        Make("Icon", item).AddComponent<Image>();
        Make("Count", item).AddComponent<Text>();
        return item;
    }

    /// <summary>
    /// Builds a prefab whose MyDoors array has exactly doors entries, each a child named Door0,
    /// Door1 and so on.
    /// </summary>
    static GameObject BuildingPrefab(string name, int doors)
    {
        GameObject building = Host.NewPrefab(name);
        building.AddComponent<BoxCollider>();
        MyDoors myDoors = building.AddComponent<MyDoors>();
        myDoors.Doors = new GameObject[doors];
        for (int i = 0; i < doors; i++)
        {
            myDoors.Doors[i] = Make("Door" + i, building);
            // Each door sits 2 units from the centre, turned 90 degrees further per index: Door0
            // at (0,0,2), Door1 at (2,0,0), Door2 at (0,0,-2), Door3 at (-2,0,0).
            myDoors.Doors[i].transform.localPosition = Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 0, 2);
            // Turned against its place, so a module built on any door lies outside the one it is built on.
            myDoors.Doors[i].transform.localEulerAngles = new Vector3(0, -90 * i, 0);
        }
        return building;
    }

    /// <summary>
    /// Every entry made here starts with a count of 1, a visible count, empty loot and use messages
    /// and a new sprite; itemName is the enum name, so ItemType.Axe is listed as "Axe".
    /// </summary>
    static T Stats<T>(ItemType type, ItemUsingType use, itemsGrade grade, GameObject prefab = null) where T : ItemStats, new()
    {
        // prefab stays null unless one is passed, as it is only for the campfire and the building
        // entries.
        return new T { itemName = type.ToString(), type = type, usingType = use, Grade = grade, prefab = prefab, inventoryItemSprite = new Sprite(), countOnStart = 1, showCount = true, messageAfterLoot = "", messageAfterUse = "" };
    }

    /// <summary>
    /// tools become needItems, items required besides the ingredients; each recipe yields count 1.
    /// </summary>
    static CraftingRecipe Recipe(ItemType result, RecipeList list, int lvl, ItemType[] tools, params (ItemType type, int count)[] ingredients)
    {
        // Each (type, count) pair becomes one CraftingIngredient, keeping the order given.
        return new CraftingRecipe
        {
            result = result, recList = list, LvlNeed = lvl, count = 1, needItems = tools,
            ingredients = ingredients.Select(i => new CraftingIngredient { type = i.type, count = i.count }).ToArray()
        };
    }

    /// <summary>
    /// BuildSaver rebuilds saved buildings from the prefab of each type's entry in
    /// ItemsSetup.Instance.itemsDictionary, so the types placed through Creator need a prefab here.
    /// </summary>
    static void Catalogue(ItemsSetup setup)
    {
        GameObject campfire = Host.NewPrefab("Campfire");
        // The campfire prefab carries the "Campfire" tag and a collider so that placed copies can
        // be told apart and hit.
        campfire.tag = "Campfire";
        campfire.AddComponent<BoxCollider>();
        // The same four types appear, in the same order, in the WeaponController's weapon list
        // built for the player.
        setup.weapons = new[]
        {
            Stats<ItemStats>(ItemType.Fists, ItemUsingType.Equip, itemsGrade.Map),
            Stats<ItemStats>(ItemType.Axe, ItemUsingType.Equip, itemsGrade.Rare),
            Stats<ItemStats>(ItemType.PickAxe, ItemUsingType.Equip, itemsGrade.Rare),
            Stats<ItemStats>(ItemType.Knife, ItemUsingType.Equip, itemsGrade.Normal),
        };
        // Food entries set their figures directly; fields not given keep their defaults, and
        // Meat's waterAmount is negative, while Fried Meat doubles its healing and energy from 5
        // to 10.
        setup.foods = new[]
        {
            new FoodStats { itemName = "Meat", type = ItemType.Meat, usingType = ItemUsingType.Eat, Grade = itemsGrade.Normal, inventoryItemSprite = new Sprite(), healingAmount = 5, energyAmount = 5, fulnessAmount = 20, waterAmount = -5 },
            new FoodStats { itemName = "Fried Meat", type = ItemType.FriedMeat, usingType = ItemUsingType.Eat, Grade = itemsGrade.Map, inventoryItemSprite = new Sprite(), healingAmount = 10, energyAmount = 10, fulnessAmount = 40 },
            new FoodStats { itemName = "Fish", type = ItemType.Fish, usingType = ItemUsingType.Eat, Grade = itemsGrade.Map, inventoryItemSprite = new Sprite(), fulnessAmount = 15 },
            new FoodStats { itemName = "Water", type = ItemType.Bottle, usingType = ItemUsingType.Eat, Grade = itemsGrade.Low, inventoryItemSprite = new Sprite(), waterAmount = 40 },
            new FoodStats { itemName = "Health Pack", type = ItemType.HealthPack, usingType = ItemUsingType.Eat, Grade = itemsGrade.Map, inventoryItemSprite = new Sprite(), healingAmount = 50, oxygenAmount = 10 },
        };
        // Skin is worn on the body slot and the Bag on the bag slot, adding 5 through BagSlotAdd.
        setup.clothes = new[]
        {
            new ClothesStats { itemName = "Animal Skin", type = ItemType.AnimalSkin, usingType = ItemUsingType.Wear, Grade = itemsGrade.Map, inventoryItemSprite = new Sprite(), slot = Slot.body, AddHealth = 20, AddWarm = 30, WarmCoaf = 1, DamageResistance = 0.2f },
            new ClothesStats { itemName = "Bag", type = ItemType.Bag, usingType = ItemUsingType.Wear, Grade = itemsGrade.Map, inventoryItemSprite = new Sprite(), slot = Slot.bag, BagSlotAdd = 5 },
        };
        // Raw materials use PlayPhrase; the Campfire alone among these is a usable item with a
        // prefab.
        setup.others = new[]
        {
            Stats<ItemStats>(ItemType.Wood, ItemUsingType.PlayPhrase, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Stone, ItemUsingType.PlayPhrase, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Fiber, ItemUsingType.PlayPhrase, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Stick, ItemUsingType.PlayPhrase, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Flower, ItemUsingType.PlayPhrase, itemsGrade.Low),
            Stats<ItemStats>(ItemType.Iron, ItemUsingType.PlayPhrase, itemsGrade.Normal),
            Stats<ItemStats>(ItemType.Flint, ItemUsingType.PlayPhrase, itemsGrade.Normal),
            Stats<ItemStats>(ItemType.Charcoal, ItemUsingType.PlayPhrase, itemsGrade.Normal),
            Stats<ItemStats>(ItemType.Hardware, ItemUsingType.PlayPhrase, itemsGrade.Rare),
            Stats<ItemStats>(ItemType.Bullet, ItemUsingType.PlayPhrase, itemsGrade.Map),
            Stats<ItemStats>(ItemType.Campfire, ItemUsingType.Use, itemsGrade.Map, campfire),
        };
        // Each of the sixteen building types gets its own four-door prefab named after the type,
        // for example "BFloor".
        setup.underwaterBuildings = new[]
        {
            ItemType.BFloor, ItemType.BRoof, ItemType.BWall, ItemType.BWallWD, ItemType.BWallWW, ItemType.BTable,
            ItemType.BTableM, ItemType.BTableS, ItemType.BStair, ItemType.BBed, ItemType.BBox, ItemType.BTableA,
            ItemType.BTableW, ItemType.BTableB, ItemType.BTorch, ItemType.BMetalTrap
        }.Select(t => Stats<ItemStats>(t, ItemUsingType.Use, itemsGrade.Map, BuildingPrefab(t.ToString(), 4))).ToArray();
        // The axe needs no tool, while the campfire needs an axe besides 3 wood; the pickaxe needs
        // level 3, the others level 1, and only fried meat is on the Cook list.
        setup.recipes = new[]
        {
            Recipe(ItemType.Axe, RecipeList.Craft, 1, new ItemType[0], (ItemType.Stick, 2), (ItemType.Stone, 2)),
            Recipe(ItemType.Campfire, RecipeList.Craft, 1, new[] { ItemType.Axe }, (ItemType.Wood, 3)),
            Recipe(ItemType.PickAxe, RecipeList.Craft, 3, new ItemType[0], (ItemType.Stick, 2), (ItemType.Iron, 2)),
            Recipe(ItemType.FriedMeat, RecipeList.Cook, 1, new ItemType[0], (ItemType.Meat, 1)),
            Recipe(ItemType.BFloor, RecipeList.Craft, 1, new ItemType[0], (ItemType.Iron, 2), (ItemType.Hardware, 1)),
        };
    }

    static void BuildGame()
    {
        // Made first and kept active, so BuildWorld can later find it by the name "Canvas".
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();

        GameObject water = Make("WaterProDaytime");
        water.layer = LayerMask.NameToLayer("Water");

        // The player.
        GameObject player = Make("FPSController");
        player.tag = "Player";
        // The player starts 2 units above the ground plane at the origin, the same height as the
        // rope's upper anchor.
        player.transform.position = new Vector3(0, 2, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.getHitSound = player.AddComponent<AudioSource>();
        // The same player object holds the controllers that GameController and PlayerData are
        // linked to below.
        playerController.fps = player.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        WeaponController weapons = player.AddComponent<WeaponController>();
        SwimmingController swimming = player.AddComponent<SwimmingController>();
        FPS_nearDoor nearDoor = player.AddComponent<FPS_nearDoor>();
        // Weapon durabilities: fists 100, each tool 10; every magazine size is 1.
        weapons.weapons = new[]
        {
            new Weapon { itemType = ItemType.Fists, bulletsMagSize = 1, Durability = 100, DurabilityMax = 100 },
            new Weapon { itemType = ItemType.Axe, bulletsMagSize = 1, Durability = 10, DurabilityMax = 10 },
            new Weapon { itemType = ItemType.PickAxe, bulletsMagSize = 1, Durability = 10, DurabilityMax = 10 },
            new Weapon { itemType = ItemType.Knife, bulletsMagSize = 1, Durability = 10, DurabilityMax = 10 },
        };
        // The melee trigger is a child collider of the player, separate from the player's own box.
        weapons.meleeTrigger = Make("MeleeTrigger", player).AddComponent<BoxCollider>();

        // The camera is the player's child named "FirstPersonCharacter"; Rain finds it by that
        // name later, so it must stay active and keep this name.
        GameObject cameraObject = Make("FirstPersonCharacter", player);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        UnderwaterCamera underwater = cameraObject.AddComponent<UnderwaterCamera>();
        underwater.water = water.transform;
        nearDoor.FPSCamera = cameraObject;
        // The constructing camera is a root object, inactive from the start, so only the
        // first-person camera is on at first.
        nearDoor.ConstructingCamera = Make("ConstructingCamera", null, false);
        nearDoor.ConstructingCamera.AddComponent<Camera>();

        Add<Creator>("Creator");
        DayNightSurvival dayNight = Add<DayNightSurvival>("DayNightSurvival");
        BuildSaver buildSaver = Add<BuildSaver>("BuildSaver");
        // ItemsSetup gets its full catalogue here, in this same call that creates it.
        Catalogue(Add<ItemsSetup>("ItemsSetup"));

        // The game's logic, before the panels it drives.
        GameObject gameObject = Make("GameController");
        GameController gc = gameObject.AddComponent<GameController>();
        // Expects the GameController's object to already carry a PlayerData; if it does not, pd is
        // null and every assignment to pd below throws.
        PlayerData pd = gameObject.GetComponent<PlayerData>();
        gc.playerController = playerController;
        gc.weaponController = weapons;
        gc.buildsaver = buildSaver;
        gc.daynight = dayNight;
        gc.soundEat = gameObject.AddComponent<AudioSource>();
        gc.soundFry = gameObject.AddComponent<AudioSource>();
        gc.soundWoodCut = gameObject.AddComponent<AudioSource>();
        gc.soundStoneCut = gameObject.AddComponent<AudioSource>();
        // Number of scores for a new life.
        gc.scoresToNewLife = 500;
        // The chained assignment gives all six maxima the same value, 100.
        pd.healthMax = pd.energyMax = pd.fulnessMax = pd.oxygenMax = pd.waterMax = pd.warmmax = 100;
        pd.resistanceMax = 0.8f;
        pd.travelLevel = 1;
        pd.wc = weapons;
        pd.underwaterCamera = underwater;
        pd.redEffectAnimator = gameObject.AddComponent<Animator>();
        // One zeroed counter per ItemType value, so an item's counter can be read by casting its
        // type to int.
        pd.counterGathered = new List<int>(new int[System.Enum.GetValues(typeof(ItemType)).Length]);
        // Killed counters start as an empty list, unlike the gathered ones which are pre-sized.
        pd.counterKilled = new List<int>();

        // The screens.
        GameObject game = Make("Game", canvas);
        gc.ScreenGameGUI = game;
        // GameController and WeaponController share this one panel object.
        gc.plaingpanel = weapons.playingPanel = Make("PlayingPanel", game);
        pd.barHealth = AddBar("BarHealth", game);
        pd.barEnergy = AddBar("BarEnergy", game);
        pd.barFulness = AddBar("BarFulness", game);
        pd.barOxygen = AddBar("BarOxygen", game);
        pd.barWater = AddBar("BarWater", game);
        pd.barWarm = AddBar("BarWarm", game);
        // The oxygen bar's object is kept separately as a GameObject, the same object the bar sits
        // on.
        pd.goBarOxygen = pd.barOxygen.gameObject;
        pd.WeaponStats = AddText("WeaponStats", game);
        gc.savebar = AddBar("SaveBar", game);
        gc.save = AddText("Save", game);
        gc.dayNightIndicator = Make("DayNightIndicator", game).AddComponent<RectTransform>();
        gc.dayCounter = AddText("DayCounter", game);
        // These buttons start inactive, hidden until the game turns them on.
        gc.btnLoot = Make("BtnLoot", game, false);
        gc.btnRope = Make("BtnRope", game, false);
        gc.btnRopeUp = Make("BtnRopeUp", game, false);
        gc.btnRopeDown = Make("BtnRopeDown", game, false);
        gc.btnSleep = Make("BtnSleep", game, false);
        gc.CookButton = Make("CookButton", game, false);
        gc.buttonExitFromVehicle = Make("ButtonExitFromVehicle", game, false);
        // These three stay active but are shrunk to zero scale, because GameObject.Find only
        // returns active objects; Creator hides them the same way after placing or cancelling.
        foreach (string name in new[] { "BtnCreator", "BtnCreatorCancel", "Slider" })
        {
            Make(name, game).transform.localScale = Vector3.zero;
        }
        // The lookups by name work only because the loop just above made the objects active;
        // making them inactive would leave these fields null.
        gc.btnCreator = GameObject.Find("BtnCreator");
        gc.btnCreatorCancel = GameObject.Find("BtnCreatorCancel");
        gc.Slider = GameObject.Find("Slider");
        nearDoor.button_EnterBase = Make("BtnEnterBase", game, false);
        nearDoor.button_ExitBase = Make("BtnExitBase", game, false);
        nearDoor.button_Build = Make("BtnBuild", game, false);
        // The construction panel hangs directly under the canvas, not under the game screen, and
        // later carries the base constructor.
        nearDoor.BaseConstructionPanel = Make("BaseConstructionPanel", canvas);
        StatBarEnemyHP enemyHP = Add<StatBarEnemyHP>("EnemyHP", game);
        // The enemy health fill is an Image on the bar's own object, as with AddBar.
        enemyHP.fill = enemyHP.gameObject.AddComponent<Image>();
        WeaponsStrenght strength = Add<WeaponsStrenght>("WeaponsStrenght", canvas);
        // Relies on screenItem already being set once the component is added; this only fills in
        // its tool image.
        strength.screenItem.ToolImage = AddImage("ToolImage", strength.gameObject);
        AttackButtonSprite attackButton = Add<AttackButtonSprite>("AttackButton", game);
        attackButton.img = attackButton.gameObject.AddComponent<Image>();
        attackButton.Hand = new Sprite();
        attackButton.Harpoon = new Sprite();

        GameObject joy = Make("Joystick", canvas);
        joy.AddComponent<Canvas>();
        AddImage("Stick", joy);
        gc.joy = joy;
        // The joystick object keeps two images: its own, stored here, and the child named "Stick".
        gc.joystickImage = joy.AddComponent<Image>();

        gc.lootJournal = Add<LootJournal>("LootJournal", canvas);
        gc.lootJournal.gameObject.AddComponent<Image>();
        AddText("Text", gc.lootJournal.gameObject);
        gc.lootJournal.ImageRes = AddImage("ImageRes", gc.lootJournal.gameObject);

        gc.ScreenWin = Make("ScreenWin", canvas, false);
        gc.ScreenLose = Make("ScreenLose", canvas, false);
        // The new-life text and the totem panel are children of the lose screen, shown only with
        // it.
        gc.textToNewLife = AddText("TextToNewLife", gc.ScreenLose);
        gc.panelTotem = Make("PanelTotem", gc.ScreenLose);
        gc.tutor = Make("Tutor", canvas, false);
        gc.intro = Make("Intro", canvas, false);
        gc.textSleeping = Make("TextSleeping", canvas, false);
        gc.faderBlack1 = AddImage("FaderBlack1", canvas);
        gc.faderBlack2 = AddImage("FaderBlack2", canvas);
        // Both black faders start with their images turned off.
        gc.faderBlack1.enabled = gc.faderBlack2.enabled = false;
        gc.simpleFader = Add<SimpleFader>("SimpleFader", canvas);
        gc.healthBarForResources = Add<HealthBarResources>("HealthBarResources", canvas);
        gc.bbed = Add<Sleeping>("Bed");
        Add<AudioSource>("sndDie");

        // The inventory: backpack, hot panel, equipped item, clothes and recipes.
        GameObject itemPrefab = ItemPrefab();
        GameObject inventory = Make("InventoryPanel", canvas);
        gc.inventorypanel = inventory;
        InventoryBackpack backpack = Add<InventoryBackpack>("Backpack", inventory);
        backpack.gameObject.AddComponent<GridLayoutGroup>();
        backpack.itemPrefab = itemPrefab;
        Add<InventoryHotPanel>("HotPanel", canvas).gameObject.AddComponent<GridLayoutGroup>();
        Add<InventoryEquipped>("Equipped", inventory);
        // The six slot objects are made in this order, and the indexes used when assigning them to
        // GameController rely on it.
        ArmoryItemSprite[] armory = new[] { "Head", "Body", "Lags", "Hands", "Steps", "Bag" }.Select(name =>
        {
            GameObject slot = Make(name, inventory);
            slot.AddComponent<Image>().sprite = new Sprite();
            ArmoryItemSprite sprite = slot.AddComponent<ArmoryItemSprite>();
            // Names are turned into Slot values by lowercasing, with "Hands" special-cased: "Lags"
            // becomes lags and "Hands" becomes hand; any name without a matching value makes
            // Enum.Parse throw.
            sprite.slot = (Slot)System.Enum.Parse(typeof(Slot), name == "Hands" ? "hand" : name.ToLower());
            // Every slot starts holding Fists.
            sprite.Type = ItemType.Fists;
            return sprite;
        }).ToArray();
        gc.Head = armory[0]; gc.Body = armory[1]; gc.Lags = armory[2]; gc.Hands = armory[3]; gc.Steps = armory[4]; gc.Bag = armory[5];

        GameObject recipeItemPrefab = Host.NewPrefab("RecipeItem");
        recipeItemPrefab.AddComponent<Image>();
        recipeItemPrefab.AddComponent<Button>();
        recipeItemPrefab.AddComponent<RecipeItem>();
        Make("Text", recipeItemPrefab).AddComponent<Text>();
        RecipesWindow recipes = Add<RecipesWindow>("RecipesWindow", inventory);
        recipes.recipeItemPrefab = recipeItemPrefab;
        recipes.recipesGridTrf = Make("Grid", recipes.gameObject).transform;
        recipes.pdata = pd;
        // The window is switched off only after its prefab, grid and player data have been set.
        recipes.gameObject.SetActive(false);
        gc.recipesWindow = recipes;
        RecipeDetails details = Add<RecipeDetails>("RecipeDetails", inventory);
        details.icon = AddImage("Icon", details.gameObject);
        details.Recname = AddText("Name", details.gameObject);
        details.CraftButton = AddImage("CraftButton", details.gameObject);
        details.CraftButtonText = AddText("CraftButtonText", details.gameObject);
        details.AttText = AddText("AttText", details.gameObject);
        RecipeDetailsBuildings buildings = Add<RecipeDetailsBuildings>("RecipeDetailsBuildings", inventory);
        buildings.icon = AddImage("Icon", buildings.gameObject);
        buildings.Recname = AddText("Name", buildings.gameObject);
        buildings.ButtonCraft = Add<Button>("ButtonCraft", buildings.gameObject);
        // Both detail panels get the same four ingredient slots, each with an icon child and a
        // count child.
        foreach (GameObject panel in new[] { details.gameObject, buildings.gameObject })
        {
            for (int i = 0; i < 4; i++)
            {
                IngredientItem ingredient = Add<IngredientItem>("Ingredient" + i, panel);
                ingredient.icon = AddImage("Icon", ingredient.gameObject);
                ingredient.countText = AddText("Count", ingredient.gameObject);
            }
        }

        // The box: its contents and the backpack's side.
        GameObject box = Make("BoxPanel", canvas, false);
        // The box panel is shared by GameController and WeaponController and starts inactive.
        gc.boxpanel = weapons.BoxPanel = box;
        ShopPack pack = Add<ShopPack>("BoxPack", box);
        pack.gameObject.AddComponent<GridLayoutGroup>();
        pack.itemPrefab = itemPrefab;
        Add<InventoryBackpackBox>("BackpackBox", box).gameObject.AddComponent<GridLayoutGroup>();
        Add<BoxCounter>("BoxCounter", box).gameObject.AddComponent<Text>();

        // The base's building mode: the constructor is on its panel, which it hides at start.
        UnderwaterBaseConstructor constructor = nearDoor.BaseConstructionPanel.AddComponent<UnderwaterBaseConstructor>();
        constructor.recipeDetailsBuildings = buildings;
        constructor.fps_nearDoor = nearDoor;
        // The constructor and the door watcher hold references to each other, set here on both
        // sides.
        nearDoor.UBC = constructor;

        new GameObject("ZaXAPISDXt6285cL4009wZxMhgQ9168bRx").AddComponent<ZaXAPISDXt6285cL4009wZxMhgQ9168bRx>();
        Add<AdsManager>("AdsManager");
        Add<CuebiqInit>("CuebiqInit");
        Add<CheatConsole>("CheatConsole");

        // The world and base come after the canvas and player exist, since BuildWorld finds
        // "Canvas" and "FirstPersonCharacter" by name.
        BuildWorld(gc, water);
        BuildBase();
    }

    // An underwater base module with one door: the inside and outside triggers under the door, and the
    // builders' anchor under the module at the door, turned so that new modules go outward.
    static void BuildBase()
    {
        // The module stands at (0,-20,30) with no rotation, so its Door0 is at (0,-20,32).
        GameObject module = Object.Instantiate(BuildingPrefab("BaseModule", 4), new Vector3(0, -20, 30), Quaternion.identity);
        GameObject door = module.GetComponent<MyDoors>().Doors[0];
        foreach (bool isExternal in new[] { false, true })
        {
            // Inside sits 1 unit towards the module from its door and Outside 1 unit away: at
            // (0,0,1) and (0,0,3) in the module's own space.
            FPS_DoorTrigger trigger = Add<FPS_DoorTrigger>(isExternal ? "Outside" : "Inside", door);
            trigger.isExternal = isExternal;
            trigger.transform.localPosition = new Vector3(0, 0, isExternal ? 1 : -1);
            trigger.gameObject.AddComponent<BoxCollider>();
        }
        Transform anchor = Add<DoorExitDirection>("ExitDirection", module).transform;
        // The anchor takes Door0's local position, (0,0,2), and is turned half round about the
        // vertical axis.
        anchor.localPosition = door.transform.localPosition;
        anchor.localEulerAngles = new Vector3(0, 180, 0);
    }

    // The island: loot, a box, a bot spawn point, rain, a rope between two levels, a rope site and a
    // map part.
    static void BuildWorld(GameController gc, GameObject water)
    {
        GameObject ground = Make("Ground");
        ground.AddComponent<BoxCollider>();
        // The ground spreads 1000 by 1000 units, covering every position used in this scene.
        ground.transform.localScale = new Vector3(1000, 1, 1000);

        LootItem wood = Add<LootItem>("WoodPile");
        wood.gameObject.AddComponent<BoxCollider>();
        wood.transform.position = new Vector3(5, 1, 5);
        wood.whatToLoot.Add(new CraftingIngredient { type = ItemType.Wood, count = 4 });
        wood.whatToLoot.Add(new CraftingIngredient { type = ItemType.Stick, count = 3 });
        // Both arrays give one value per whatToLoot entry, in the order added: wood 2 and 50,
        // sticks 1 and 50.
        wood.startCount = new[] { 2, 1 };
        wood.P = new[] { 50f, 50f };

        LootItem chest = Add<LootItem>("Chest");
        chest.gameObject.AddComponent<BoxCollider>();
        chest.transform.position = new Vector3(-5, 1, 5);
        // The chest adds no whatToLoot entries of its own; it only sets its grade and the destroy
        // and finite flags.
        chest.doDestroyObject = false;
        chest.isFinite = false;
        chest.Grade = itemsGrade.Normal;

        // The boar exists only as a prefab handed to the spawn point, not placed in the scene.
        GameObject animal = Host.NewPrefab("Boar");
        animal.tag = "Animal";
        animal.AddComponent<Rigidbody>();
        animal.AddComponent<BoxCollider>();
        animal.AddComponent<AudioSource>();
        BotController bot = animal.AddComponent<BotController>();
        bot.BonusItems = new[] { ItemType.Meat, ItemType.AnimalSkin };
        // The boar's water height is far below the underwater base module at a height of -20.
        bot.WaterHeight = -100;
        BotSpawnPoint spawn = Add<BotSpawnPoint>("SpawnPoint");
        spawn.gameObject.AddComponent<MeshRenderer>();
        spawn.gameObject.AddComponent<MeshFilter>();
        spawn.transform.position = new Vector3(100, 1, 0);
        spawn.botAnimals = new[] { animal };

        Rain rain = Add<Rain>("Rain");
        rain.trCamera = GameObject.Find("FirstPersonCharacter").transform;
        rain.prain = Add<ParticleSystem>("RainParticles", rain.gameObject);
        rain.prain2 = Add<ParticleSystem>("RainParticles2", rain.gameObject);
        rain.aus = rain.gameObject.AddComponent<AudioSource>();
        rain.gameObject.AddComponent<RandomRain>();

        GameObject rope = Make("Rope1");
        TravelRope travelRope = rope.AddComponent<TravelRope>();
        // upperLevel is 1, the same value the player's travelLevel starts with.
        travelRope.upperLevel = 1;
        travelRope.upperPosition = Make("RopeTop", rope);
        travelRope.upperPosition.transform.position = new Vector3(0, 2, 20);
        travelRope.lowerPosition = Make("RopeBottom", rope);
        // The lower anchor is 48 units below the upper one, at (0,-46,20).
        travelRope.lowerPosition.transform.position = new Vector3(0, -46, 20);
        // A trigger around each anchor (Rope1 sits at the origin): the player enters one on arriving
        // and leaves it on setting off, so the button shown is always the one for that end.
        foreach (GameObject end in new[] { travelRope.upperPosition, travelRope.lowerPosition })
        {
            BoxCollider trigger = rope.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            // Collider centres are local to Rope1, so moving, turning or scaling Rope1 would pull
            // both triggers off their anchors.
            trigger.center = end.transform.position;
            trigger.size = new Vector3(4, 4, 4);
        }

        GameObject rock = Make("TravelRock1");
        rock.transform.position = new Vector3(10, 1, -10);
        rock.AddComponent<BoxCollider>().isTrigger = true;
        // The rock's "Rope" child starts inactive and is created before TravelRock is added.
        Make("Rope", rock, false);
        rock.AddComponent<TravelRock>();

        // The map panel is found under the canvas by name and starts inactive, with its part as a
        // child.
        GameObject map = Make("Map", GameObject.Find("Canvas"), false);
        GameObject mapPart = Make("MapPart1", map);
        PartOfMap part = Add<PartOfMap>("PartOfMap1");
        part.gameObject.AddComponent<BoxCollider>();
        part.transform.position = new Vector3(0, 1, -10);
        part.iPart = 1;
        part.mapa = map;
        part.partmapa = mapPart;
        part.coin = part.gameObject.AddComponent<AudioSource>();
        // GameController's map part list holds only this one part, which is also the one given to
        // PartOfMap.
        gc.PMapa = new[] { mapPart };
        map.AddComponent<TravelRockMap>().icons = new[] { AddImage(rock.name, map).gameObject }; // named as its rock
        // The player marker is the last child of the map, made after the rock icon.
        Add<MapaPosition>("PlayerOnMap", map);
    }
}
