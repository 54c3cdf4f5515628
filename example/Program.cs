/*
 * Plays a scripted session through Host and Player. It registers the scenes and loads Loading,
 * then goes through the welcome popup, the store, level 1 on Easy with a drag and a drive, the
 * level select, a second purchase, the inventory and Quit. Each Step runs frames and then calls
 * Show, which compares the scene, object paths, coins, visible texts and GUI draws with what the
 * previous Show saw, so the static fields carry state from call to call. Optional clicks rely on
 * Player.Click returning false when a button is absent, not interactable or locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one session as a player would, from the saves in the data folder (the first argument, or
/// the default one), and prints what the screen shows after each step.
/// </summary>
public static class Program {

    /// <summary>
    /// Starts empty, so the first Show takes the scene branch and prints the scene name instead of
    /// listing every object as opened.
    /// </summary>
    static string scene = "";
    /// <summary>
    /// Paths of every object at the previous Show; replaced wholesale on each call, never merged.
    /// </summary>
    static HashSet<string> shown = new HashSet<string>();
    static Dictionary<string, string> texts = new Dictionary<string, string>();
    static string drawn = "";
    /// <summary>
    /// -1 makes the first reading from a GameManager print, as long as getCoin returns any other
    /// value.
    /// </summary>
    static int coins = -1;

    public static void Main(string[] args) {
        if (args.Length > 0) {
            Host.DataPath = args[0];
        }
        Console.WriteLine("Saves in " + Application.persistentDataPath);
        Scenes.Register();
        Host.Load("Loading");
        Show("The game starts");
        Host.Frames(2);
        Show("Loading is done");
        // A tutorial popup may not be up, so its step is printed only when the OK click succeeds.
        if (Player.Click("Canvas/WelcomePopup/OK")) {
            Step(1, "The tutorial popup is closed");
        }

        Player.Click("Canvas/MainMenu/Store");
        Step(15, "The store slides in");
        if (Player.Click("Canvas/StorePopup/OK")) {
            Step(1, "The store's tutorial popup is closed");
        }
        Player.Click("Canvas/StoreMenu/Tape");
        Step(1, "The Tape's description is read");
        Player.Click("DescriptionCanvas/Panel/Close");
        Player.Click("Canvas/StoreMenu/Tape/Buy");
        Step(1, "Buying the Tape");
        // If yes can't be clicked, no is tried, which hides the confirmation box.
        if (!Player.Click("ConfirmationCanvas/Panel/yes")) {
            Player.Click("ConfirmationCanvas/Panel/no");
        }
        Player.Click("Canvas/StoreMenu/Back");
        Step(15, "The store is left");

        Player.Click("Canvas/LevelSelect/Level1/Easy");
        Step(2, "Level 1 on Easy is chosen");
        if (Player.Click("AllMenus/MenuCanvas/LevelPopup/OK")) {
            Step(1, "The level's tutorial popup is closed");
        }
        Player.Click("AllMenus/MenuCanvas/Load");
        Step(30, "Loading starts: the camera zooms in on the truck");
        Host.PressKey(KeyCode.Escape);
        Step(1, "Escape pauses the game");
        Host.PressKey(KeyCode.Escape);
        Step(1, "Escape resumes it");
        for (int i = 0; i < 3; i++) {
            Player.Click("AllMenus/MenuCanvas/Spawn");
            Host.Frame();
        }
        Step(1, "Three boxes are spawned");
        // The lookup expects a spawned clone under SpawnPoint; (0, 3) is just above the truck,
        // whose 4 by 2 body is centred at (0, 1.5).
        GameObject box = GameObject.Find("SpawnPoint/Box(Clone)");
        Player.Drag(box, new Vector3(0, 3));
        Step(1, "A box is dragged onto the truck, now at " + box.transform.position);
        Player.Click("AllMenus/MenuCanvas/Go");
        Step(5, "Driving begins");
        if (Player.Click("AllMenus/MenuCanvas/DrivePopup/OK")) {
            Step(1, "The driving tutorial popup is closed");
        }
        Player.Touch("GasPedal", true);
        // At most 40 rounds of 25 frames, 1000 frames in all; the loop stops early once a
        // VictoryMenu can be found, using Unity's null-to-false conversion of the found object.
        for (int i = 0; i < 40 && !GameObject.Find("AllMenus/MenuCanvas/VictoryMenu"); i++) {
            Player.Drive(25);
            Show("The gas pedal is held: the truck is at x = " + TruckController.truck.transform.position.x.ToString("0.0"));
        }
        Player.Touch("GasPedal", false);
        Step(2, "The finish is reached");

        Player.Click("AllMenus/MenuCanvas/VictoryMenu/Menu");
        Step(2, "Back in the menu");
        Player.Click("Canvas/LevelSelect/ArrowRight");
        Step(1, "Level 2's panel");
        foreach (string difficulty in new[] { "Easy", "Medium", "Hard", "Custom" }) {
            // A Lock child found under the difficulty counts as locked; Click refuses a button
            // whose Lock is active.
            bool open = !GameObject.Find("Canvas/LevelSelect/Level2/" + difficulty + "/Lock");
            Console.WriteLine("   Level 2 " + difficulty + (open ? ": unlocked" : ": locked"));
        }
        Player.Click("Canvas/LevelSelect/ArrowLeft");
        Step(1, "Level 1's panel");
        Player.Click("Canvas/MainMenu/Store");
        Step(15, "The store slides in");
        Player.Click("Canvas/StoreMenu/Tape/Buy");
        Step(1, "Buying the Tape");
        Player.Click("ConfirmationCanvas/Panel/yes");
        Step(1, "The purchase is confirmed");
        Player.Click("Canvas/StoreMenu/Back");
        Step(15, "The store is left");
        Player.Click("Canvas/MainMenu/Inventory");
        Step(15, "The inventory slides in");
        Player.Click("Canvas/InventoryMenu/Back");
        Step(15, "The inventory is left");
        Player.Click("Canvas/MainMenu/Quit");
        Host.Frame();
        Console.WriteLine(Host.QuitRequested ? "== The game quits" : "== The game did not quit");
        Console.WriteLine(Host.Errors.Count + " errors logged");
    }

    static void Step(int frames, string what) {
        Host.Frames(frames);
        Show(what);
    }

    /// <summary>Prints what changed on screen: the scene, panels opened and closed, texts and GUI.</summary>
    static void Show(string what) {
        Console.WriteLine("== " + what);
        HashSet<string> now = new HashSet<string>(UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => Scenes.PathOf(t.gameObject)));
        // After a scene change only the scene name is printed and the path diff is skipped, since
        // nearly everything is new; the new set is still stored below.
        if (Application.loadedLevelName != scene) {
            scene = Application.loadedLevelName;
            Console.WriteLine("   scene " + scene);
        } else {
            // Only the top of each new subtree is reported: a new path counts when it is a root or
            // its parent was already shown, and all its current direct children are listed by
            // their names relative to it, e.g. opened Canvas/StoreMenu: Tape, Plank, and so on.
            foreach (string path in now.Where(p => !shown.Contains(p) && (Parent(p) == "" || shown.Contains(Parent(p))))) {
                Console.WriteLine("   opened " + path + ": " + string.Join(", ", now.Where(c => Parent(c) == path).Select(c => c.Substring(path.Length + 1))));
            }
            // Closings mirror that: a vanished path is reported only when it was a root or its
            // parent is still present.
            foreach (string path in shown.Where(p => !now.Contains(p) && (Parent(p) == "" || now.Contains(Parent(p))))) {
                Console.WriteLine("   closed " + path);
            }
        }
        shown = now;
        if (GameManager.instance != null && GameManager.instance.getCoin() != coins) {
            coins = GameManager.instance.getCoin();
            Console.WriteLine("   coins " + coins);
        }
        Dictionary<string, string> nowTexts = new Dictionary<string, string>();
        // Only enabled, non-empty texts are tracked; one is printed when its path is new or its
        // text changed, and texts that disappear print nothing.
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "")) {
            nowTexts[Scenes.PathOf(t.gameObject)] = t.text;
            if (!texts.TryGetValue(Scenes.PathOf(t.gameObject), out string old) || old != t.text) {
                Console.WriteLine("   " + Scenes.PathOf(t.gameObject) + ": " + t.text);
            }
        }
        texts = nowTexts;
        // Each draw shows its rect and its text, or the image's name when the text is null. The
        // block prints only when it differs from the last one and isn't empty. drawn is reset even
        // when the block is empty, so a GUI that reappears prints again.
        string gui = string.Join("\n", Host.Drawn.Select(d => "   GUI " + d.rect + " " + (d.text ?? d.image.name)));
        if (gui != drawn && gui != "") {
            Console.WriteLine(gui);
        }
        drawn = gui;
    }

    /// <summary>
    /// Everything before the last slash: Canvas/MainMenu/Store gives Canvas/MainMenu, and a root
    /// name such as Canvas gives the empty string.
    /// </summary>
    static string Parent(string path) {
        return path.Contains("/") ? path.Substring(0, path.LastIndexOf('/')) : "";
    }
}
