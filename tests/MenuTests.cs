/*
 * Checks the menu scene, the store and the save file by driving scenes through Player clicks and
 * Host frames. The tests cover the save and its type check, coins and items, level locks and the
 * level select, the store's purchase dialogs, the inventory as recorded in Host.Drawn, truck
 * choice, pause, menu slides, tutorial popups, the cheat code and the frame counter. Many of them
 * reload a scene to prove a value was kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {

    static readonly string Store = "Canvas/StoreMenu/";

    [Fact]
    public void SaveFileKeepsCoinsAndItemsAcrossLoads() {
        Host.Load("MenuTest");
        Assert.True(File.Exists(Path.Combine(Host.DataPath, "saveData.dat")));
        Host.Frame();
        Game.addCoins(40);
        Game.addItem(new Item { itemName = "Plank" });
        Game.Save();
        Load("MenuTest");
        Assert.Equal(40, Game.getCoin());
        Assert.Equal("Plank", Assert.Single(Game.getItems()).itemName);
    }

    [Fact]
    public void ResetSavesStartsFromDefaults() {
        Load("MenuTest");
        Game.addCoins(40);
        Game.unlockLevel(2, 0);
        Game.levelTimes[0] = "Time: 0:20.0";
        Game.Save();
        PlayerPrefs.SetInt("VisitedMain", 1);
        // The Reset scene holds only a GameManager with ResetSaves set. Loading it after a filled
        // save checks that coins, scores, times, locks and VisitedMain all return to their
        // defaults.
        Host.RegisterScene("Reset", () => new GameObject("GameManager").AddComponent<GameManager>().ResetSaves = true);
        Load("Reset");
        Assert.Equal(0, Game.getCoin());
        Assert.Equal(new int[10], Game.levelScores);
        Assert.All(Game.levelTimes, t => Assert.Equal("Time: --:--:-", t));
        Assert.Equal(new[] { false, true, true, true, true }, Game.getLevelLocks(1));
        Assert.True(Game.getLevelLocks(2)[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("VisitedMain"));
    }

    [Fact]
    public void SaveBinderRefusesOtherTypes() {
        Load("MenuTest");
        // A Version and a List, each written into the save file with BinaryFormatter, are both
        // refused with SerializationException on load.
        foreach (object other in new object[] { new System.Version(1, 2), new List<object> { 1 } }) {
            using (FileStream file = File.Create(Path.Combine(Host.DataPath, "saveData.dat"))) {
                new BinaryFormatter().Serialize(file, other);
            }
            Assert.Throws<SerializationException>(() => Game.Load());
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
    }

    [Fact]
    public void CoinsAndItems() {
        Load("MenuTest");
        // Deducting 50 from 30 leaves 0 rather than -20.
        Game.editCoins(30);
        Game.deductCoins(50);
        Assert.Equal(0, Game.getCoin());
        // Two Tape items stack into one entry of 2. useTool returns what is left (1, then 0),
        // removes the emptied entry, and returns -1 once none is left and for an item never owned.
        Game.addItem(new Item { itemName = "Tape" });
        Game.addItem(new Item { itemName = "Tape" });
        Assert.Equal(2, Assert.Single(Game.getItems()).itemAmount);
        Assert.Equal(new[] { 1, 0, -1 }, new[] { Game.useTool("Tape"), Game.useTool("Tape"), Game.useTool("Tape") });
        Assert.Empty(Game.getItems());
        Assert.Equal(-1, Game.useTool("Strap"));
        Game.addItem(new Item { itemName = "Strap" });
        Game.clearItems();
        Assert.Empty(Game.getItems());
    }

    [Fact]
    public void LevelLocksShowOnTheLevelSelect() {
        // unlockAllLevels and lockAllLevels flip level 7's first four entries between false and
        // true. After that, unlockLevel(3, 2) opens level 3's third entry.
        Load("MenuTest");
        Game.unlockAllLevels();
        Assert.Equal(new[] { false, false, false, false, true }, Game.getLevelLocks(7));
        Game.lockAllLevels();
        Assert.Equal(new[] { true, true, true, true, false }, Game.getLevelLocks(7));
        Game.unlockLevel(1, 1);
        Game.unlockLevel(3, 2);
        Assert.Equal(new[] { true, true, false, true, true }, Game.getLevelLocks(3));
        // After the reload, level 1 shows a Lock only on Hard and Custom, plus its Start panel.
        // Locked level 2 shows an Easy lock and no Start.
        Load("MenuTest");
        string level1 = "Canvas/LevelSelect/Level1/";
        Assert.Equal(new[] { false, false, true, true }, new[] { "Easy", "Medium", "Hard", "Custom" }.Select(d => Find(level1 + d + "/Lock") != null));
        Assert.NotNull(Find(level1 + "Start"));
        Click("Canvas/LevelSelect/ArrowRight");
        Host.Frame();
        Assert.NotNull(Find("Canvas/LevelSelect/Level2/Easy/Lock"));
        Assert.Null(Find("Canvas/LevelSelect/Level2/Start"));
    }

    [Fact]
    public void LevelSelectShowsStatsAndLoadsTheChosenDifficulty() {
        // A best time, box count and two stars set for level 1 appear on its Start panel after a
        // reload.
        Load("MenuTest");
        Game.levelTimes[0] = "Time: 0:20.0";
        Game.levelBoxes[0] = 4;
        Game.levelTruckee[0] = 2;
        Game.unlockLevel(1, 1);
        Load("MenuTest");
        Assert.Equal("Time: 0:20.0", TextOf("Canvas/LevelSelect/Level1/Start/Time"));
        Assert.Equal("Delivered: 4", TextOf("Canvas/LevelSelect/Level1/Start/Boxes"));
        Assert.NotNull(Find("Canvas/LevelSelect/Level1/Start/TwoTruckee"));
        Assert.Null(Find("Canvas/LevelSelect/Level1/Start/ThreeTruckee"));

        // Loading through the arrow's LevelLoader set to hard leaves the menu loaded with only the
        // Hard difficulty object. Level 1's locked Hard button cannot be clicked, while Medium
        // sets dif 1 and loads Level 1.
        LevelLoader arrow = Find("Canvas/LevelSelect/ArrowLeft").GetComponent<LevelLoader>();
        arrow.DifficultyToHard();
        arrow.LoadLevel();
        Host.Frame();
        Assert.Equal(2, LevelLoader.dif);
        Assert.Equal("MenuTest", Application.loadedLevelName);
        Assert.Equal(new[] { "Hard" }, new[] { "Easy", "Medium", "Hard", "Custom" }.Where(d => Find("Difficulties/" + d) != null));
        Assert.False(Player.Click("Canvas/LevelSelect/Level1/Hard"));
        Click("Canvas/LevelSelect/Level1/Medium");
        Host.Frame();
        Assert.Equal(1, LevelLoader.dif);
        Assert.Equal("Level 1", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingEndsInTheMenu() {
        Load("Loading", 2);
        Assert.Equal("MenuTest", Application.loadedLevelName);
    }

    /// <summary>
    /// Fifteen frames are enough for the store to finish sliding in, as
    /// MenusSlideSwitchSwapAndCycle checks.
    /// </summary>
    void OpenStore() {
        Click("Canvas/MainMenu/Store");
        Host.Frames(15);
    }

    [Fact]
    public void StoreDescribesAndSellsItems() {
        // With 30 coins, the plank at 30 is bought through the confirmation dialog, leaving 0
        // coins and the plank sold out while tape stays on sale.
        LoadWith("MenuTest", 30);
        OpenStore();
        Assert.Equal("Current coins: $30", TextOf(Store + "CurrentCoins"));
        Click(Store + "Tape");
        Assert.Equal("Tape: Tapes the boxes together.", TextOf("DescriptionCanvas/Panel/DescriptionText"));
        Click(Store + "Plank/Buy");
        Assert.Equal("Are you sure you want to spend 30 coins to purchase Plank ?", TextOf("ConfirmationCanvas/Panel/ConfirmationText"));
        Click("ConfirmationCanvas/Panel/yes");
        Host.Frame();
        Assert.Equal("Current coins: $0", TextOf(Store + "CurrentCoins"));
        Assert.NotNull(Find(Store + "Plank/SoldOut"));
        Assert.Null(Find(Store + "Tape/SoldOut"));
        Assert.True(Find(Store + "Purchased").GetComponent<AudioSource>().isPlaying);
        Load("MenuTest");
        Assert.Equal("Plank", Assert.Single(Game.getItems()).itemName);
        // Tape can be bought again and stacks to 2 as items[1], after the plank. clearInventory
        // empties the items so the next tape starts at 1, and both the stack and the clearing
        // survive a reload.
        Game.editCoins(75);
        OpenStore();
        void BuyTape() { Click(Store + "Tape/Buy"); Click("ConfirmationCanvas/Panel/yes"); }
        BuyTape();
        BuyTape();
        Assert.Equal(2, Game.getItems()[1].itemAmount);
        StoreManager.instance.clearInventory();
        BuyTape();
        Assert.Equal(1, Assert.Single(Game.getItems()).itemAmount);
        Load("MenuTest");
        Assert.Equal(1, Assert.Single(Game.getItems()).itemAmount);
        StoreManager.instance.clearInventory();
        Load("MenuTest");
        Assert.Empty(Game.getItems());
    }

    [Fact]
    public void StoreRefusesOwnedTrucksFirstThenTooFewCoins() {
        // Owning the Box Truck is reported even with 99 coins and offers no yes button. The $150
        // Dump Truck is refused for lack of coins, with the declined sound, until editCoins(150).
        LoadWith("MenuTest", 99, ("Box Truck", 1, Item.ItemType.Truck));
        OpenStore();
        string text = "ConfirmationCanvas/Panel/ConfirmationText";
        Click(Store + "Box Truck/Buy");
        Assert.Equal("Sorry, but you already own this item!", TextOf(text));
        Assert.Null(Find("ConfirmationCanvas/Panel/yes"));
        Click(Store + "Dump Truck/Buy");
        Assert.Equal("Sorry, but you do not have enough coins!", TextOf(text));
        Assert.True(Find(Store + "Declined").GetComponent<AudioSource>().isPlaying);
        Game.editCoins(150);
        Click(Store + "Dump Truck/Buy");
        Assert.NotNull(Find("ConfirmationCanvas/Panel/yes"));
        Host.Frame();
        Assert.Equal("Owned", TextOf(Store + "Box Truck/Price"));
        Assert.Equal("$150", TextOf(Store + "Dump Truck/Price"));
    }

    [Fact]
    public void InventoryDrawsTheOpenPanelAndClears() {
        // Host.Drawn lists what the open inventory drew, by text or image name. The tools panel
        // draws the clear button, the tape icon and x2; the trucks tab draws the clear button and
        // one truck icon.
        LoadWith("MenuTest", 0, ("Tape", 2, Item.ItemType.Tool), ("Bed Car", 1, Item.ItemType.Truck));
        Click("Canvas/MainMenu/Inventory");
        Host.Frames(15);
        Assert.Equal(new[] { "clear inventory", "tapeIcon", "x2" }, Host.Drawn.Select(d => d.text ?? d.image.name));
        Click("Canvas/InventoryMenu/TrucksTab");
        Host.Frame();
        Assert.Equal(new[] { "clear inventory", "truckIcon" }, Host.Drawn.Select(d => d.text ?? d.image.name));
        // The GUI click at (400, 370) is expected to land on the clear-inventory button, since the
        // reloaded save has no items.
        Host.ClickGui(new Vector2(400, 370));
        Host.Frame();
        Load("MenuTest");
        Assert.Empty(Game.getItems());
    }

    [Fact]
    public void TruckChoiceSwapsOnlyOwnedTrucks() {
        LoadWith("MenuTest", 0, ("Dump Truck", 1, Item.ItemType.Truck));
        // Box Truck, not owned, is only previewed with a lock, and the truck and validTruck stay
        // classic. The owned Dump Truck replaces the Classic at the same x of 3 and destroys it.
        Load("Level 1", 2);
        Assert.Equal("Classic(Clone)", Truck.name);
        GameObject classic = Truck;
        classic.transform.position = new Vector3(3, 1.5f);
        Click(Ui("PickRight"));
        Host.Frame();
        Assert.Equal("Box Truck", TextOf(Ui("TruckTitle")));
        Assert.NotNull(Find(Ui("TruckLock")));
        Assert.NotNull(Find(Ui("Previews/BoxTruckPreview")));
        Assert.Same(classic, Truck);
        Assert.Equal(eTruckPick.classic, PersistentData.instance.validTruck);
        Click(Ui("PickRight"));
        Host.Frame();
        Assert.Equal("DumpTruck(Clone)", Truck.name);
        Assert.Equal(3, Truck.transform.position.x);
        Assert.Null(Find(Ui("TruckLock")));
        Assert.False(classic);
        Assert.Equal(eTruckPick.dump, PersistentData.instance.validTruck);

        // A scene without the persistent data object still swaps the truck.
        PersistentData.instance = null;
        // Going left twice from the Dump Truck passes the locked Box Truck and lands on the
        // Classic.
        Click(Ui("PickLeft"));
        Click(Ui("PickLeft"));
        Assert.Equal("Classic(Clone)", Truck.name);
    }

    [Fact]
    public void TruckRingWrapsBothWays() {
        Load("MenuTest");
        Load("Level 1");
        // From the classic truck, setTruckSelection(false) wraps to monster, and
        // setTruckSelection(true) from monster wraps back to classic.
        TruckPicker picker = Object.FindObjectOfType<TruckPicker>();
        picker.setTruckSelection(false);
        Assert.Equal(eTruckPick.monster, TruckSelection.S.dTruck);
        picker.setTruckSelection(true);
        Assert.Equal(eTruckPick.classic, TruckSelection.S.dTruck);
    }

    [Fact]
    public void PauseMenuFollowsEscapeUntilFinished() {
        Load("Level 1");
        PlayerPrefs.SetInt("VisitedMain", 1);
        AudioSource gas = Find("Sounds/Gas").GetComponent<AudioSource>();
        // Escape opens and closes the pause menu, which pauses the game. The pause button mutes
        // the gas sound, and a second click restores 0.15 and normal time.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.NotNull(Find(Ui("PauseMenu")));
        Assert.Equal(0, Time.timeScale);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Null(Find(Ui("PauseMenu")));
        Click(Ui("PauseButton"));
        Assert.Equal(0, gas.volume);
        Click(Ui("PauseButton"));
        Assert.Equal(0.15f, gas.volume);
        Assert.Equal(1, Time.timeScale);
        // Once Finished is 1, Escape opens nothing. Leaving through the pause menu's Menu button
        // clears Finished, and the main menu's Quit sets the host's quit flag.
        PlayerPrefs.SetInt("Finished", 1);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Null(Find(Ui("PauseMenu")));
        Click(Ui("PauseButton"));
        Click(Ui("PauseMenu/Menu"));
        Host.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("Finished"));
        Click("Canvas/MainMenu/Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MenusSlideSwitchSwapAndCycle() {
        LoadWith("MenuTest", 0);
        // The options menu slides to y 360, half the 720 screen height, in two frames. The store's
        // Back button stays disabled until the store reaches 360 after 15 frames, and opening the
        // store removes the options menu.
        Click("Canvas/MainMenu/Options");
        Host.Frames(2);
        Assert.Equal(360, Find("Canvas/OptionsMenu").transform.position.y);
        Click("Canvas/MainMenu/Store");
        Click("Canvas/StorePopup/OK");
        Host.Frame();
        Assert.False(Find(Store + "Back").GetComponent<Button>().interactable);
        Host.Frames(15);
        Assert.Equal(360, Find("Canvas/StoreMenu").transform.position.y);
        Assert.True(Find(Store + "Back").GetComponent<Button>().interactable);
        Assert.Null(Find("Canvas/OptionsMenu"));
        Click(Store + "Back");
        Host.Frames(15);
        Assert.Null(Find("Canvas/StoreMenu"));

        Click("Canvas/MainMenu/Inventory");
        Host.Frames(15);
        // The trucks tab swaps the tools panel for the trucks panel, the sound button switches to
        // SoundOff, and the level arrows wrap between level 1 and level 10.
        Click("Canvas/InventoryMenu/TrucksTab");
        Assert.Null(Find("Canvas/InventoryMenu/ToolsPanel"));
        Assert.NotNull(Find("Canvas/InventoryMenu/TrucksPanel"));
        Click("Canvas/MainMenu/Options");
        Click("Canvas/OptionsMenu/Sound");
        Assert.NotNull(Find("Canvas/OptionsMenu/Sound/SoundOff"));
        Assert.Null(Find("Canvas/OptionsMenu/Sound/SoundOn"));
        Click("Canvas/LevelSelect/ArrowLeft");
        Assert.NotNull(Find("Canvas/LevelSelect/Level10"));
        Click("Canvas/LevelSelect/ArrowRight");
        Assert.NotNull(Find("Canvas/LevelSelect/Level1"));
        Assert.Null(Find("Canvas/LevelSelect/Level10"));
    }

    [Fact]
    public void TutorialPopupsShowOncePerKey() {
        // The welcome popup keeps Store disabled until it and the play popup are dismissed, and
        // neither popup shows again after a reload.
        Load("MenuTest");
        Assert.NotNull(Find("Canvas/WelcomePopup"));
        Assert.False(Find("Canvas/MainMenu/Store").GetComponent<Button>().interactable);
        Click("Canvas/WelcomePopup/OK");
        Click("Canvas/MainMenu/Play");
        Assert.NotNull(Find("Canvas/PlayPopup"));
        Click("Canvas/PlayPopup/OK");
        Assert.True(Find("Canvas/MainMenu/Store").GetComponent<Button>().interactable);
        Load("MenuTest");
        Assert.Null(Find("Canvas/WelcomePopup"));
        Click("Canvas/MainMenu/Play");
        Assert.Null(Find("Canvas/PlayPopup"));
        // After FirstTimeTutorial.clear, Level 1 shows its popup, and Go shows the drive popup
        // with the game paused until OK; a second load shows neither.
        Object.FindObjectOfType<FirstTimeTutorial>().clear();
        Load("Level 1");
        Click(Ui("LevelPopup/OK"));
        Click(Ui("Go"));
        Assert.NotNull(Find(Ui("DrivePopup")));
        Assert.Equal(0, Time.timeScale);
        Click(Ui("DrivePopup/OK"));
        Assert.Equal(1, Time.timeScale);
        Load("Level 1");
        Assert.Null(Find(Ui("LevelPopup")));
        Click(Ui("Go"));
        Assert.Null(Find(Ui("DrivePopup")));
    }

    [Fact]
    public void CheatCodeAndFrameCounter() {
        Load("MenuTest");
        // A non-numeric code pays nothing, and the 500 code pays only on its second click.
        Text code = Find("Canvas/OptionsMenu/CheatCode").GetComponent<Text>();
        code.text = "abc";
        Click("Canvas/OptionsMenu/Cheat");
        Assert.Equal(0, Game.getCoin());
        code.text = "500";
        Click("Canvas/OptionsMenu/Cheat");
        Assert.Equal(0, Game.getCoin());
        Click("Canvas/OptionsMenu/Cheat");
        Assert.Equal(500, Game.getCoin());
        // The counter stays empty for two 0.04 s frames and shows 25, that is 1 / 0.04, after the
        // third.
        Assert.Equal("", TextOf("Canvas/FPS"));
        Host.Frames(2, 0.04f);
        Assert.Equal("", TextOf("Canvas/FPS"));
        Host.Frame(0.04f);
        Assert.Equal("25", TextOf("Canvas/FPS"));
    }
}
