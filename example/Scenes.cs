/*
 * Builds every scene in code and registers each builder with Host under the names Loading,
 * MenuTest and Level 1 to Level 10. A builder creates a GameObject tree with Make, adds the game's
 * components and fills their fields, some private ones through Host.SetField. It stores each
 * button's action in handlers under the button's full path, the key Player.Click looks up. Keys
 * are computed by PathOf when the button is made, so an object must already have its parent at
 * that point. handlers is never cleared; rebuilding a scene overwrites the same keys with closures
 * over the new objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds each scene the scripts expect, with the names, tags, layers and
/// field values they look up, and wires each button to its handler. Art is blank placeholders.
/// </summary>
public static class Scenes {

    /// <summary>What each button calls, by the button's path.</summary>
    public static readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();

    /// <summary>
    /// Each level number is copied into level before the lambda captures it; capturing the shared
    /// loop variable i would make every builder see its final value, 11.
    /// </summary>
    public static void Register() {
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("MenuTest", MenuTest);
        for (int i = 1; i <= 10; i++) {
            int level = i;
            Host.RegisterScene("Level " + level, () => Level(level));
        }
    }

    /// <summary>
    /// Joins the names from the root down with slashes, e.g. Canvas/StoreMenu/Tape/Buy;
    /// Program.Show and Player.Click use the same form.
    /// </summary>
    public static string PathOf(GameObject g) {
        return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
    }

    /// <summary>
    /// The parent is set with worldPositionStays false and the position is assigned afterwards in
    /// world space, so x and y are world coordinates whatever the parent's position. Activation
    /// comes last, and an inactive parent also hides its children.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent != null ? parent.transform : null, false);
        g.transform.position = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true) {
        Text t = Make(name, parent, 0, 0, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The handler key is taken from the path at this moment, and the indexer replaces any earlier
    /// action at the same path. The tag defaults to Untagged; the main menu and in-level buttons
    /// pass Button.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action onClick, string tag = "Untagged") {
        GameObject g = Make(name, parent);
        g.AddComponent<Button>();
        g.tag = tag;
        handlers[PathOf(g)] = onClick;
        return g;
    }

    static Sprite Art(string name) {
        return new Sprite { name = name };
    }

    static AudioSource Sound(string name, GameObject parent) {
        return Make(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>
    /// Player.Overlap reads size around the transform's position, ignoring any offset, so width and
    /// height here are the full extents centred on the object.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float width, float height) {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>A popup of the tutorial, closed by its OK button.</summary>
    static GameObject Popup(string name, GameObject parent, FirstTimeTutorial tutorial) {
        // Made inactive; OK both tells the tutorial and hides the popup itself.
        GameObject popup = Make(name, parent, 0, 0, false);
        Label("Text", popup, name);
        Button("OK", popup, () => { tutorial.setDisactive(); popup.SetActive(false); });
        return popup;
    }

    /// <summary>
    /// Each call makes its own root ActivePos at (640, 360) and DeactivePos at (640, -400); the
    /// hidden panels are placed at (640, -400) so they start at the deactive spot.
    /// </summary>
    static MenuTweener Tweener(GameObject panel, bool onlyOne, bool buttonOperated = false) {
        MenuTweener tweener = panel.AddComponent<MenuTweener>();
        tweener.activePos = Make("ActivePos", null, 640, 360).transform;
        tweener.deactivePos = Make("DeactivePos", null, 640, -400).transform;
        tweener.speed = 4000;
        tweener.onlyOneMenu = onlyOne;
        tweener.buttonOperated = buttonOperated;
        return tweener;
    }

    static void Loading() {
        Make("Loading").AddComponent<Loading>().slider = Make("Slider").AddComponent<Slider>();
    }

    static void MenuTest() {
        Make("PersistentData").AddComponent<PersistentData>();
        Make("TruckSelection").AddComponent<TruckSelection>();
        Make("GameManager").AddComponent<GameManager>();
        MenuSystem menuSystem = Make("MenuSystem").AddComponent<MenuSystem>();

        GameObject canvas = Make("Canvas");
        FirstTimeTutorial tutorial = Make("Tutorial", canvas).AddComponent<FirstTimeTutorial>();
        GameObject main = Make("MainMenu", canvas);
        GameObject store = Make("StoreMenu", canvas, 640, -400, false);
        GameObject inventory = Make("InventoryMenu", canvas, 640, -400, false);
        GameObject options = Make("OptionsMenu", canvas, 640, -400);
        StoreManager storeManager = Make("StoreManager").AddComponent<StoreManager>();

        // The store: each item shows its description when clicked and is bought with its Buy button.
        GameObject confirmation = Make("ConfirmationCanvas", null, 0, 0, false);
        GameObject confirmationPanel = Make("Panel", confirmation);
        Label("ConfirmationText", confirmationPanel);
        GameObject description = Make("DescriptionCanvas", null, 0, 0, false);
        GameObject descriptionPanel = Make("Panel", description);
        Label("DescriptionText", descriptionPanel);
        Button("Close", descriptionPanel, () => description.SetActive(false));
        storeManager.ConfirmationBox = confirmation;
        storeManager.Purchased = Sound("Purchased", store);
        storeManager.Declined = Sound("Declined", store);
        Tweener(store, true);
        Label("CurrentCoins", store);
        List<SoldOut> soldOuts = new List<SoldOut>();
        // names, prices and descriptions are parallel arrays read with one index, so prices and
        // descriptions must be at least as long as names. Item i gets ID i + 1, and the first
        // three are tools: i = 3 gives Box Truck, ID 4, $100, a truck.
        string[] names = { "Tape", "Plank", "Strap", "Box Truck", "Dump Truck", "Bed Car", "Monster Truck" };
        int[] prices = { 25, 30, 35, 100, 150, 200, 300 };
        string[] descriptions = {
            "Tapes the boxes together.", "Lays a plank on the truck bed.", "Straps the boxes to the truck.",
            "A truck with high walls.", "Tips its load at the end.", "A low and long car.", "Big wheels for rough roads." };
        for (int i = 0; i < names.Length; i++) {
            GameObject itemObj = Make(names[i], store);
            ItemData data = itemObj.AddComponent<ItemData>();
            data.item = new Item { itemName = names[i], itemID = i + 1, itemPrice = prices[i], itemDesc = descriptions[i],
                itemType = i < 3 ? Item.ItemType.Tool : Item.ItemType.Truck };
            data.description = descriptions[i];
            data.descCanvas = description;
            itemObj.AddComponent<Button>();
            // The item itself opens its description and its Buy child starts the purchase, so each
            // needs its own handler.
            handlers[PathOf(itemObj)] = data.clickOnItem;
            Button("Buy", itemObj, data.purchaseItem);
            Text price = Label("Price", itemObj, "$" + prices[i]);
            // Only the trucks' price labels get a CheckOwned.
            if (i >= 3) {
                price.gameObject.AddComponent<CheckOwned>().name = names[i];
            }
            // Each item's SoldOut is kept so the yes handler can refresh all of them after a
            // purchase.
            SoldOut soldOut = Make("SoldOut", itemObj).AddComponent<SoldOut>();
            soldOut.myItem = itemObj;
            soldOuts.Add(soldOut);
        }
        Button("yes", confirmationPanel, () => {
            storeManager.confirmPurchase();
            confirmation.SetActive(false);
            soldOuts.ForEach(s => s.CheckSoldStatus());
        });
        Button("no", confirmationPanel, () => confirmation.SetActive(false));
        MenuTweener storeTweener = store.GetComponent<MenuTweener>();
        // Back slides the store away and calls activateStore again, the same call the main menu's
        // Store button makes when opening it.
        Button("Back", store, () => { storeTweener.SwapActive(); storeManager.activateStore(); });

        // The inventory, with a tab for the tools and one for the trucks.
        Tweener(inventory, true);
        Inventory inv = inventory.AddComponent<Inventory>();
        inv.tapeIcon = new Texture2D(120, 120) { name = "tapeIcon" };
        inv.truckIcon = new Texture2D(120, 120) { name = "truckIcon" };
        inv.toolsPanel = Make("ToolsPanel", inventory);
        // Tools show first; each tab turns its own panel on and the other off.
        inv.trucksPanel = Make("TrucksPanel", inventory, 0, 0, false);
        SwitchPanel toTools = Make("ToolsTab", inventory).AddComponent<SwitchPanel>();
        toTools.panelToActive = inv.toolsPanel;
        toTools.panelToDiactive = inv.trucksPanel;
        toTools.gameObject.AddComponent<Button>();
        handlers[PathOf(toTools.gameObject)] = toTools.SetPanelActive;
        SwitchPanel toTrucks = Make("TrucksTab", inventory).AddComponent<SwitchPanel>();
        toTrucks.panelToActive = inv.trucksPanel;
        toTrucks.panelToDiactive = inv.toolsPanel;
        toTrucks.gameObject.AddComponent<Button>();
        handlers[PathOf(toTrucks.gameObject)] = toTrucks.SetPanelActive;
        MenuTweener inventoryTweener = inventory.GetComponent<MenuTweener>();
        Button("Back", inventory, inventoryTweener.SwapActive);

        // The options slide in and out with their button: the cheat code and the sound switch.
        MenuTweener optionsTweener = Tweener(options, false, true);
        Text cheatCode = Label("CheatCode", options);
        CheatMode cheat = cheatCode.gameObject.AddComponent<CheatMode>();
        Button("Cheat", options, cheat.activateCheat);
        SwapText sound = Make("Sound", options).AddComponent<SwapText>();
        sound.text1 = Label("SoundOn", sound.gameObject, "Sound: on").gameObject;
        sound.text2 = Label("SoundOff", sound.gameObject, "Sound: off").gameObject;
        sound.gameObject.AddComponent<Button>();
        handlers[PathOf(sound.gameObject)] = sound.swap;
        Button("ClearTutorial", options, tutorial.clear);
        Make("FPS", canvas).AddComponent<Text>().gameObject.AddComponent<FPScounter>();

        // The level select: one panel a level, stepped through with the arrows.
        GameObject levelSelect = Make("LevelSelect", canvas);
        ContentCycle cycle = levelSelect.AddComponent<ContentCycle>();
        GameObject arrowLeft = Button("ArrowLeft", levelSelect, cycle.CycleBackward);
        arrowLeft.AddComponent<LevelLoader>();
        Button("ArrowRight", levelSelect, cycle.CycleForward);
        GameObject difficulties = Make("Difficulties", levelSelect);
        foreach (string d in new[] { "Easy", "Medium", "Hard", "Custom" }) {
            Label(d, difficulties, d);
        }
        // Ten panels, with only Level1 active; the arrows step ContentCycle through this array.
        cycle.Content = new GameObject[10];
        for (int n = 1; n <= 10; n++) {
            GameObject panel = Make("Level" + n, levelSelect, 0, 0, n == 1);
            cycle.Content[n - 1] = panel;
            Label("Title", panel, "Level " + n);
            LevelUnlock unlock = panel.AddComponent<LevelUnlock>();
            unlock.level = n;
            GameObject[] locks = new GameObject[4];
            string[] difficultyNames = { "Easy", "Medium", "Hard", "Custom" };
            for (int d = 0; d < 4; d++) {
                LevelLoader loader = Make(difficultyNames[d], panel).AddComponent<LevelLoader>();
                loader.LevelToLoad = "Level " + n;
                // pick is ordered like difficultyNames. which copies d for the closure; capturing
                // d itself would index pick with 4 after the loop ends and fail.
                Action[] pick = { loader.DifficultyToEasy, loader.DifficultyToMedium, loader.DifficultyToHard, loader.DifficultyToCustom };
                int which = d;
                loader.gameObject.AddComponent<Button>();
                handlers[PathOf(loader.gameObject)] = () => { pick[which](); loader.LoadLevel(); };
                // An active Lock child makes Player.Click refuse this difficulty, and Program
                // reads its presence as locked; LevelUnlock gets all four.
                locks[d] = Make("Lock", loader.gameObject);
            }
            unlock.lock1 = locks[0];
            unlock.lock2 = locks[1];
            unlock.lock3 = locks[2];
            unlock.lock4 = locks[3];
            // Holds the best time and box labels plus three rating objects that start hidden.
            GameObject scores = Make("Start", panel);
            scores.AddComponent<Button>();
            LevelStats stats = panel.AddComponent<LevelStats>();
            stats.Level = n;
            stats.Time = Label("Time", scores);
            stats.Boxes = Label("Boxes", scores);
            stats.OneTruckee = Make("OneTruckee", scores, 0, 0, false);
            stats.TwoTruckee = Make("TwoTruckee", scores, 0, 0, false);
            stats.ThreeTruckee = Make("ThreeTruckee", scores, 0, 0, false);
        }

        // The main menu's buttons are the ones the tutorial turns off while a popup shows.
        tutorial.tutorial = Popup("WelcomePopup", canvas, tutorial);
        tutorial.onGame = Popup("PlayPopup", canvas, tutorial);
        tutorial.storeTutorial = Popup("StorePopup", canvas, tutorial);
        Button("Play", main, tutorial.startingGame, "Button");
        // Opening the store activates the panel, calls activateStore and records the visit with
        // the tutorial.
        Button("Store", main, () => { store.SetActive(true); storeManager.activateStore(); tutorial.visitStore(); }, "Button");
        Button("Inventory", main, () => inventory.SetActive(true), "Button");
        Button("Options", main, () => { options.SetActive(true); optionsTweener.toggle(); }, "Button");
        Button("Quit", main, menuSystem.Quit, "Button");
        // Made inactive; Resume hides it before unpausing.
        menuSystem.Menu = Make("PauseMenu", canvas, 0, 0, false);
        Button("Resume", menuSystem.Menu, () => { menuSystem.Menu.SetActive(false); menuSystem.PauseAndUnpause(); });
        Button("Quit", menuSystem.Menu, menuSystem.Quit);
    }

    /// <summary>A truck: body, two tires on the ground line, and the plank it carries when used.</summary>
    static GameObject Truck(string name, float x) {
        // With the body's 4 by 2 box centred at y 1.5, its bottom is at 0.5. Tires centred at y
        // 0.5 with Player.Drive's radius of 0.5 reach y 0, the top edge of the level's ground.
        GameObject truck = Make(name, null, x, 1.5f);
        truck.tag = "Player";
        truck.layer = LayerMask.NameToLayer("Player");
        truck.AddComponent<SpriteRenderer>().sprite = Art(name);
        TruckController controller = truck.AddComponent<TruckController>();
        // Kinematic until driving; Player.Drive moves the truck and its boxes only while the body
        // is Dynamic.
        truck.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(truck, 4, 2);
        controller.loadingSprite = Art(name + " loading");
        controller.tires = new GameObject[2];
        for (int i = 0; i < 2; i++) {
            // TireBack sits at x - 1.2 and TireFront at x + 1.2; Player.Drive reads the speed from
            // tires[0], the back tire.
            GameObject tire = Make(i == 0 ? "TireBack" : "TireFront", truck, x - 1.2f + 2.4f * i, 0.5f);
            tire.AddComponent<Tire>();
            tire.AddComponent<Rigidbody2D>();
            controller.tires[i] = tire;
        }
        // The plank sits at y 2.6, just above the body's top at 2.5, and starts hidden.
        Make("plankOnTruck", truck, x, 2.6f, false).AddComponent<SpriteRenderer>().sprite = Art("plank");
        return truck;
    }

    /// <summary>
    /// The handler is keyed by the path a clone gets under AllMenus/MenuCanvas/UsingTool/Tools, the
    /// name plus (Clone), not by the template's own path. The Count label sits under the Icon
    /// child.
    /// </summary>
    static GameObject ToolIcon(string name, Action use) {
        GameObject icon = Host.Prefab(Make(name));
        icon.AddComponent<Button>();
        Make("Icon", icon).AddComponent<Image>().sprite = Art(name);
        Label("Count", icon.transform.GetChild(0).gameObject);
        handlers["AllMenus/MenuCanvas/UsingTool/Tools/" + name + "(Clone)"] = use;
        return icon;
    }

    static void Level(int level) {
        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        LevelLoader toMenu = Make("LevelLoader").AddComponent<LevelLoader>();
        toMenu.LevelToLoad = "MenuTest";
        LevelLoader retry = Make("Retry").AddComponent<LevelLoader>();
        retry.LevelToLoad = "Level " + level;

        // The camera is moved to z -10 so objects at z 0 are in front of it; orthographic size 8
        // shows 16 units of height.
        GameObject cameraObj = Make("Main Camera", null, 0, 3);
        cameraObj.transform.position = new Vector3(0, 3, -10);
        cameraObj.tag = "MainCamera";
        cameraObj.AddComponent<Camera>().orthographicSize = 8;
        CameraController cameraController = cameraObj.AddComponent<CameraController>();
        cameraController.smallOffset = new Vector3(-3, -1, 0);
        GameObject background = Make("Background");
        for (int i = 1; i <= 2; i++) {
            // Mountains get distance 1 at y 5, and Hills get distance 2 at y 4.
            GameObject layer = Make(i == 1 ? "Mountains" : "Hills", background, 0, 6 - i);
            layer.tag = "Parallax";
            layer.AddComponent<Parallax>().distance = i;
        }

        GameObject sounds = Make("Sounds");
        Sound("Gas", sounds).volume = 0.15f;
        foreach (string s in new[] { "Brake", "Victory", "BreakBox", "ToolUse", "RanLight", "TruckHorn" }) {
            Sound(s, sounds);
        }

        // The scene's truck; TruckPicker swaps it for the chosen one when it starts.
        Truck("Truck", 0);
        GameObject facade = Make("TruckFacade", null, 0, 1.5f);
        facade.AddComponent<SpriteRenderer>().sortingLayerName = "Front";

        // TruckPicker comes before the menus, so the pedals start with the truck it picked.
        TruckPicker picker = Make("TruckPicker").AddComponent<TruckPicker>();
        GameObject menus = Make("AllMenus");
        GameObject canvas = Make("MenuCanvas", menus);
        GameObject previews = Make("Previews", canvas);
        // Preview fields take the pickerFields names directly. Prefab fields add a t, with Bed and
        // Monster for the last two: tClassic, tBox, tDump, tBed, tMonster.
        string[] pickerFields = { "Classic", "Box", "Dump", "Test", "TestDos" };
        string[] truckNames = { "Classic", "BoxTruck", "DumpTruck", "BedCar", "MonsterTruck" };
        for (int i = 0; i < 5; i++) {
            Host.SetField(picker, pickerFields[i], Make(truckNames[i] + "Preview", previews, 0, 0, false));
            // Each candidate truck is built with Truck at x 0 and passed to Host.Prefab.
            Host.SetField(picker, "t" + (i == 3 ? "Bed" : i == 4 ? "Monster" : pickerFields[i]), Host.Prefab(Truck(truckNames[i], 0)));
        }
        Host.SetField(picker, "truckTitle", Label("TruckTitle", canvas));
        picker.lockObj = Make("TruckLock", canvas, 0, 0, false);
        Button("PickLeft", canvas, () => picker.setTruckSelection(false));
        Button("PickRight", canvas, () => picker.setTruckSelection(true));

        // The boxes: the prefab, those waiting on the dock, the spawner and the trash.
        GameObject explosion = Host.Prefab(Make("Explosion"));
        explosion.AddComponent<SpriteRenderer>().sprite = Art("explosion");
        GameObject box = Host.Prefab(Make("Box"));
        box.tag = "Box";
        box.AddComponent<SpriteRenderer>().sprite = Art("box");
        // Kinematic and 1 by 1; ClickAndDrag gets the OnMouseDown and OnMouseDrag messages that
        // Player.Drag sends.
        box.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(box, 1, 1);
        box.AddComponent<ClickAndDrag>();
        DestroyBox destroyBox = box.AddComponent<DestroyBox>();
        destroyBox.explosion = explosion;
        destroyBox.tapeSprite = Art("box taped");
        destroyBox.strapSprite = Art("box strapped");
        destroyBox.bothSprite = Art("box taped and strapped");
        // With the box template at the origin, this 0.9 by 0.1 strip spans y 0.4 to 0.5, the box's
        // top edge.
        GameObject cheatPrevent = Make("CheatPrevent", box, 0, 0.45f);
        cheatPrevent.tag = "CheatPrevent";
        cheatPrevent.AddComponent<CheatPrevent>();
        Box(cheatPrevent, 0.9f, 0.1f);
        GameObject dock = Make("Dock");
        // Two waiting boxes go at x -8 and -6.9, y 1, and are renamed to drop the (Clone) suffix.
        for (int i = 0; i < 2; i++) {
            GameObject waiting = UnityEngine.Object.Instantiate(box, dock.transform);
            waiting.name = "Box";
            waiting.transform.position = new Vector3(-8 + 1.1f * i, 1);
        }
        // Tagged Box and given a DestroyBox that scores 0 and breaks silently.
        GameObject groundLeft = Make("GroundLeft", null, -14, 0.5f);
        groundLeft.tag = "Box";
        groundLeft.AddComponent<SpriteRenderer>();
        DestroyBox groundLeftBox = groundLeft.AddComponent<DestroyBox>();
        groundLeftBox.explosion = explosion;
        groundLeftBox.score = 0;
        groundLeftBox.silentBreak = true;
        BoxSpawn spawner = Make("BoxSpawner").AddComponent<BoxSpawn>();
        // Spawned boxes appear at (-6, 4); Program looks for them at SpawnPoint/Box(Clone).
        spawner.spawnLocation = Make("SpawnPoint", null, -6, 4).transform;
        spawner.boxesInLevel = Label("BoxCount", canvas);

        // Player.Contacts only tests colliders whose parent is named Road, or one named WaitArea.
        // That makes each contact object a Road child, while WaitArea sits under the light and
        // relies on its name.
        GameObject road = Make("Road");
        GameObject ground = Make("Ground", road, 0, -5);
        ground.tag = "Ground";
        // 1000 by 10 centred at y -5, so its top edge is y 0.
        Box(ground, 1000, 10);
        GameObject trash = Make("Trash", road, -11, 0.5f);
        trash.AddComponent<Trash>().spawner = spawner;
        Box(trash, 1, 1);
        GameObject water = Make("Water", road, -40, 0);
        // Contacts sends Host.Collide for Lose and Ground and Host.Trigger for every other Road
        // collider.
        water.tag = "Lose";
        Box(water, 10, 2);
        // The light moves 4 further per level: level 1 puts it at x 24 and its WaitArea at x 20,
        // spanning 18.5 to 21.5.
        GameObject light = Make("TrafficLight", road, 20 + 4 * level, 2);
        light.layer = LayerMask.NameToLayer("TrafficLight");
        Box(light, 1, 4);
        light.AddComponent<SpriteRenderer>().sprite = Art("red light");
        light.AddComponent<TrafficLight>();
        GameObject waitArea = Make("WaitArea", light, light.transform.position.x - 4, 2);
        waitArea.AddComponent<WaitArea>().GreenLight = Art("green light");
        Box(waitArea, 3, 4);
        // The finish moves 10 further per level. For level 1 it is at x 70, so the 4-wide truck
        // overlaps it once its centre passes x 67.
        GameObject finish = Make("Finish", road, 60 + 10 * level, 5);
        Box(finish, 2, 10);
        // Of the two markers only BirdEnd has a collider, and it is a Road child, so
        // Player.Drive's Contacts on the Bird reports meeting it.
        GameObject birdStart = Make("BirdStart", road, -20, 20);
        GameObject birdEnd = Make("BirdEnd", road, 40, 20);
        Box(birdEnd, 1, 1);
        GameObject bird = Make("Bird", null, -20, 20);
        Box(bird, 1, 1);
        TransportObject transport = bird.AddComponent<TransportObject>();
        transport.MoveVect = new Vector3(0.2f, 0, 0);
        transport.Transport1 = birdStart;
        transport.Transport2 = birdEnd;
        TruckRumble rumble = Make("Smoke", null, -2, 3).AddComponent<TruckRumble>();
        rumble.RumbleSpeed = new Vector3(0, 0.01f, 0);
        rumble.RumbleThreshold = 0.05f;

        PhaseManager phases = Make("PhaseManager").AddComponent<PhaseManager>();
        Timer timer = Make("Timer").AddComponent<Timer>();
        Label("TimerText", timer.gameObject);
        LevelStats stats = Make("LevelInfo").AddComponent<LevelStats>();
        stats.Level = level;
        stats.Time = Label("BestTime", stats.gameObject);
        stats.Boxes = Label("BestBoxes", stats.gameObject);
        stats.OneTruckee = Make("OneTruckee", stats.gameObject, 0, 0, false);
        stats.TwoTruckee = Make("TwoTruckee", stats.gameObject, 0, 0, false);
        stats.ThreeTruckee = Make("ThreeTruckee", stats.gameObject, 0, 0, false);

        // The in-level interface.
        GameObject usingTool = Make("UsingTool", canvas);
        ToolsUse tools = usingTool.AddComponent<ToolsUse>();
        Make("Tools", usingTool);
        tools.tapePrefab = ToolIcon("tape", tools.applyTape);
        tools.plankPrefab = ToolIcon("plank", tools.applyPlank);
        tools.strapPrefab = ToolIcon("strap", tools.applyStrap);
        Button("RestartTools", usingTool, tools.restart);
        GameObject toolCounts = Make("ToolCounts", canvas);
        foreach (ToolAmount.ToolType type in new[] { ToolAmount.ToolType.Tape, ToolAmount.ToolType.Plank, ToolAmount.ToolType.Strap }) {
            // Labels are named from the enum, e.g. TapeAmount.
            Label(type + "Amount", toolCounts).gameObject.AddComponent<ToolAmount>().myType = type;
        }
        GameObject ticket = Make("TrafficLightUI", canvas);
        ticket.AddComponent<Image>().enabled = false;
        Label("TicketText", ticket, "Ticket! +10 s, -5 coins").enabled = false;
        // TraffLightWarn is set through Host.SetField, and its label starts inactive.
        Host.SetField(gameManager, "TraffLightWarn", Label("TrafficWarning", canvas, "Traffic light ahead!", false).gameObject);

        FirstTimeTutorial tutorial = Make("Tutorial", canvas).AddComponent<FirstTimeTutorial>();
        tutorial.tutorial = Popup("LevelPopup", canvas, tutorial);
        tutorial.startGame = Popup("DrivePopup", canvas, tutorial);
        // Spawn hands the box template to the spawner before each spawn.
        Button("Spawn", canvas, () => { spawner.SetBox(box); spawner.SpawnBox(); }, "Button");
        Button("Load", canvas, () => { phases.startLoadingBoxes(); cameraController.startLoading(); }, "Button");
        Button("Go", canvas, () => { phases.BeginDrivingPhase(); tutorial.gameStarted(); }, "Button");
        // The pedals sit directly under MenuCanvas, the path Player.Touch builds from the pedal
        // name.
        foreach (bool gas in new[] { true, false }) {
            GameObject pedal = Make(gas ? "GasPedal" : "BrakePedal", canvas);
            pedal.AddComponent<Image>().sprite = Art(pedal.name);
            Pedal p = pedal.AddComponent<Pedal>();
            p.gas = gas;
            p.altImg = Art(pedal.name + " pressed");
        }

        MenuSystem menuSystem = Make("MenuSystem").AddComponent<MenuSystem>();
        menuSystem.Menu = Make("PauseMenu", canvas, 0, 0, false);
        Button("Resume", menuSystem.Menu, () => { menuSystem.Menu.SetActive(false); menuSystem.PauseAndUnpause(); });
        Button("Menu", menuSystem.Menu, toMenu.LoadLevel);
        // The pause button toggles the pause and shows the menu only when time is stopped, with
        // timeScale at 0.
        GameObject pause = Button("PauseButton", canvas, () => {
            menuSystem.PauseAndUnpause();
            menuSystem.Menu.SetActive(Time.timeScale == 0);
        });
        gameManager.pausButton = pause;
        // The lose menu offers Retry, which reloads this same level, and Menu, which loads
        // MenuTest.
        gameManager.finishMenu = Make("LoseMenu", canvas, 0, 0, false);
        Label("Message", gameManager.finishMenu, "Level failed");
        Button("Retry", gameManager.finishMenu, retry.LoadLevel);
        Button("Menu", gameManager.finishMenu, toMenu.LoadLevel);

        // The VictoryMenu made here starts inactive; Program's driving loop ends once it can be
        // found.
        EndOfLevel end = finish.AddComponent<EndOfLevel>();
        end.Menu = Make("VictoryMenu", canvas, 0, 0, false);
        end.pausButton = pause;
        Label("TimeBonus", end.Menu).gameObject.AddComponent<TimeBonus>();
        Label("BoxesDelivered", end.Menu).gameObject.AddComponent<BoxesDelivered>();
        Label("FinalScore", end.Menu).gameObject.AddComponent<FinalScore>();
        end.oneStarObj = Make("OneStar", end.Menu, 0, 0, false);
        end.twoStarObj = Make("TwoStars", end.Menu, 0, 0, false);
        end.threeStarObj = Make("ThreeStars", end.Menu, 0, 0, false);
        Button("Menu", end.Menu, toMenu.LoadLevel);
    }
}
