/*
 * Keeps the player's progress and writes it to saveData.dat under Application.persistentDataPath
 * with BinaryFormatter. The progress is coins, inventory items, per-level scores, times, delivered
 * boxes, truckee counts and per-level difficulty lock flags. Awake wipes and rewrites the save
 * when ResetSaves is set or no file exists; Start then publishes the static instance, loads the
 * file and fills any still-null per-level arrays with 10-entry defaults. Update ends the level
 * through LoseGame once no object tagged Box remains. The lock and unlock methods save at once,
 * and SaveDataBinder limits which types Load may create.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

// Stores items and serializes inventory.

public class GameManager : MonoBehaviour {

    public GameObject finishMenu;
    /// <summary>
    /// Assigned in Start rather than Awake, so other components can only rely on it after this
    /// object's Start has run; a later GameManager overwrites it.
    /// </summary>
    public static GameManager instance;
    public string LevelMusic;
    /// <summary>
    /// Per-level arrays are indexed by level number minus one (LevelStats reads index Level-1);
    /// Start creates them with 10 entries when they are null.
    /// </summary>
    public int[] levelScores;
    public string[] levelTimes;
    public int[] levelBoxes;
    public int[] levelTruckee;
    /// <summary>
    /// Inspector switch read by Awake; ResetSaveData turns it back off.
    /// </summary>
    public bool ResetSaves;

    private string truckModel = "basic";

    // Variables that need to be saved
    public int coins;
    /// <summary>
    /// Counted in Start from the objects tagged Box that exist when the scene starts.
    /// </summary>
    public static int initialBoxes;
    /// <summary>
    /// Keyed by level 1 to 10, each with five flags: indexes 0 to 3 are difficulty locks (true
    /// means locked), and LevelUnlock uses index 4 to show the Start button. At first only level 1
    /// has its first difficulty unlocked and index 4 set.
    /// </summary>
    Dictionary<int, bool[]> levelLocks = new Dictionary<int, bool[]> {
        { 1, new bool[] { false, true, true, true, true } },
        { 2, new bool[] { true, true, true, true, false } },
        { 3, new bool[] { true, true, true, true, false } },
        { 4, new bool[] { true, true, true, true, false } },
        { 5, new bool[] { true, true, true, true, false } },
        { 6, new bool[] { true, true, true, true, false } },
        { 7, new bool[] { true, true, true, true, false } },
        { 8, new bool[] { true, true, true, true, false } },
        { 9, new bool[] { true, true, true, true, false } },
        { 10, new bool[] { true, true, true, true, false } }
    };
    Dictionary<string, int> oneTimeItems = new Dictionary<string, int>();
    List<string> otherItems = new List<string>();
    /// <summary>
    /// The inventory that Save writes and Load replaces; getItems hands out this same list, so
    /// callers see and change it directly.
    /// </summary>
    List<Item> items = new List<Item>();


    [SerializeField]
    private GameObject TraffLightWarn;

    public bool drivingPhase;
    public GameObject pausButton;

    void Awake() {
        if (ResetSaves || !File.Exists(  Application.persistentDataPath + "/saveData.dat"  )) {
            ResetSaveData();
        }
    }

    // Use this for initialization
    void Start() {
        // Load runs after Awake's possible reset, so a freshly written save is what gets read back
        // here.
        instance = this;
        initialBoxes = GameObject.FindGameObjectsWithTag("Box").Length;
        Load();
        // Defaults are filled only for arrays still null after Load, such as the three that
        // ResetSaveData nulls before saving.
        if(levelScores == null) {
            levelScores = new int[10];
        }  
        if(levelBoxes == null) { 
            levelBoxes = new int[10];
            for(int i = 0; i < 10; i++) {
                levelBoxes[i] = 0;
            }
        }
        if(levelTimes == null) {
            levelTimes = new string[10];
            for(int i = 0; i < 10; i++) {
                levelTimes[i] = "Time: --:--:-";
            }
        }
        if(levelTruckee == null) {
            levelTruckee = new int[10];
            for(int i = 0; i < 10; i++) {
                levelTruckee[i] = 0;
            }
        }

        drivingPhase = false;

        // When a LevelLoader sits on an object named ArrowLeft, difficulty goes back to Easy,
        // which also writes PersistentData.instance and LevelLoader.dif.
        GameObject curButton = GameObject.Find("ArrowLeft");
        if(curButton != null) {
            LevelLoader levelLoader = curButton.GetComponent<LevelLoader>();
            levelLoader.DifficultyToEasy(); 
        }

    }

    // Update is called once per frame
    void Update() {
        // Counts boxes every frame; reaching zero only ends the level when a finish menu is
        // assigned.
        int boxes = GameObject.FindGameObjectsWithTag("Box").Length;
        if(boxes == 0 && finishMenu != null) {
            LoseGame();
        }
    }

    /**
     *  This function deletes all save data and then creates a new 
     *  save file.  It turns off ResetSaves to be safe.
     */
    public void ResetSaveData() {
        ResetSaves = false;
        PlayerPrefs.DeleteAll();

        clearItems();
        coins = 0;
        // Saved as null so the next Start refills them with defaults.
        levelBoxes = null;
        levelTimes = null;
        levelTruckee = null;

        // The old file is removed, then Save writes a new one from the current in-memory values,
        // including the present levelLocks.
        File.Delete(Application.persistentDataPath + "/saveData.dat");
        Save();
    }

    public void PauseGame() {
        Time.timeScale = 0;
    }

    public void UnpauseGame() {
        Time.timeScale = 1;
    }

    public void LoseGame() {

        // Disabling the Gas object stops the engine sound while the finish menu is up.
        GameObject gasSound = GameObject.Find("Gas");

        if(gasSound != null)
        {
            gasSound.SetActive(false);
        }

        // reachEnd saves progress before the finish menu is shown.
        reachEnd();
        finishMenu.SetActive(true);
        pausButton.SetActive(false);

        Time.timeScale = 0;

        // MenuSystem.Update skips pause handling while Finished is 1; MenuSystem.Start deletes the
        // key again.
        PlayerPrefs.SetInt("Finished", 1);
    }

    public void Save() {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any existing save file.
        FileStream file = File.Create(Application.persistentDataPath + "/saveData.dat");

        // SaveData takes references to these arrays, lists and the dictionary, and it is
        // serialized right away.
        SaveData data = new SaveData(coins, truckModel, items, levelScores, levelTimes, levelBoxes, levelTruckee, levelLocks);
        bf.Serialize(file, data);
        file.Close();
    }

    public void Load() {
        if (File.Exists(Application.persistentDataPath + "/saveData.dat")) {
            BinaryFormatter bf = new BinaryFormatter();
            // With this binder, a type outside the allowed set makes Deserialize throw a
            // SerializationException instead of creating it.
            bf.Binder = new SaveDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/saveData.dat", FileMode.Open);
            SaveData data = (SaveData)bf.Deserialize(file);
            file.Close();

            // Retrieve variables
            coins = data.coins;
            truckModel = data.truckModel;
            // Loaded values replace the fields outright, including any null arrays that were
            // saved.
            items = data.items;
            levelScores = data.levelScores;
            levelTimes = data.levelTimes;
            levelBoxes = data.levelBoxes;
            levelTruckee = data.levelTruckee;
            levelLocks = data.levelLocks;
        }
    }

    public void reachEnd() {
        Save();
    }

    public void startDriving() {
        Camera.main.GetComponent<CameraController>().startDriving();
        drivingPhase = true; 
    }
    public int getCoin() {
        return coins;
    }

    /// <summary>
    /// Adds every level's score; for example scores of 100, 250 and eight zeros give 350.
    /// </summary>
    public int getTotalScore() {
        int sum = 0;
        foreach (int i in levelScores) {
            sum += i;
                
        }
        return sum;
    }

    /// <summary>
    /// Clamped at zero: 30 coins minus 50 leaves 0.
    /// </summary>
    public void deductCoins(int deductCoins) {
        coins -= deductCoins;
        if(coins < 0)
        {
            coins = 0;
        }
    }

    public void addItem(Item item) {
        // Items are matched by name only. A repeat purchase raises the amount on the stored item.
        // A new item is stored as a copy, so the caller's item (the store's) keeps its amount.
        int itemIndex = items.FindIndex(f => f.itemName == item.itemName);
        if(itemIndex >= 0) {
            Item itemToBuff = items.Find(x => x.itemName == item.itemName);
            // A repeat raises the stored amount by exactly one, whatever the incoming item's
            // amount.
            itemToBuff.itemAmount++;
        } else {
            items.Add(new Item { itemName = item.itemName, itemID = item.itemID, itemPrice = item.itemPrice, itemDesc = item.itemDesc, itemType = item.itemType, itemAmount = item.itemAmount });
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a level outside the keys 1 to 10.
    /// </summary>
    public bool[] getLevelLocks(int lvl) {
        return levelLocks[lvl];
    }

    /// <summary>
    /// dif is a flag index, 0 to 3 for difficulties; false means unlocked.
    /// </summary>
    public void unlockLevel(int lvl, int dif) {
        levelLocks[lvl][dif] = false;
        // Also unlock the timer.
        levelLocks[lvl][4] = true;

        Save();
    }

    /// <summary>
    /// Locks a specific difficulty from a level.
    /// </summary>
    public void lockLevel(int lvl, int dif) {
        levelLocks[lvl][dif] = true;
        Save();
    }

    /// <summary>
    /// Locks all levels.
    /// </summary>
    public void lockAllLevels() {
        // Keys 1 to 10 get fresh arrays matching the starting pattern of levelLocks.
        for (int i = 0; i < 10; i++) {
            if(i == 0) {
                levelLocks[i + 1] = new bool[] { false, true, true, true, true };
            } else {
                levelLocks[i + 1] = new bool[] { true, true, true, true, false };
            }
        }
        Save();
    }
    /// <summary>
    /// Unlocks all levels and enables all timers.
    /// </summary>
    public void unlockAllLevels() {
        // Every level ends up with all four difficulties unlocked and index 4 set.
        for (int i = 0; i < 10; i++) {
            if (i == 0) {
                levelLocks[i + 1] = new bool[] { false, false, false, false, true };
            } else {
                levelLocks[i + 1] = new bool[] { false, false, false, false, true };
            }
        }
        Save();
    }

    public List<Item> getItems() {
        return items;
    }

    /// <summary>
    /// Sets an absolute amount without clamping or saving.
    /// </summary>
    public void editCoins(int coin) {
        coins = coin;
    }

    public void addCoins(int coin) {
        coins += coin;
    }

    public void clearItems() {
        items = new List<Item>();
    }

    /// <summary>
    /// Uses an item, decrements its amount. Removes it from inventory if its 0
    /// Returns -1 if the tool cannot be found in the inventory.
    /// </summary>
    public int useTool(string name) {
        // An amount of 2 returns 1 and an amount of 1 returns 0 while the item stays listed. A
        // later call at 0 takes the else branch, which removes the item and returns -1. An unknown
        // name also returns -1.
        Item temp = items.Find(x => x.itemName == name);
        if (temp != null && temp.itemAmount >= 1) {
            temp.itemAmount--;
            return temp.itemAmount;
        } else {
            items.Remove(temp);
            return -1;
        }
    }

    /// <summary>
    /// Shows or hides the traffic light warning object set in the inspector.
    /// </summary>
    public void setWarning(bool bSet) {
        TraffLightWarn.SetActive(bSet);
    }
}

/// <summary>
/// Snapshot that BinaryFormatter writes in Save and reads in Load; the constructor stores the
/// references it is given.
/// </summary>
[Serializable]
internal class SaveData {
    public int coins;
    public string truckModel;
    public List<Item> items = new List<Item>();
    public Dictionary<int, bool[]> levelLocks;
    public int maxScore;
    public int[] levelScores;
    public string[] levelTimes;
    public int[] levelBoxes;
    public int[] levelTruckee;

    public SaveData(int c, string tm, List<Item> item, int[] ls, string[]lt, int[]lb, int[]ltr, Dictionary<int, bool[]> ll) {
        coins = c;
        truckModel = tm;
        items = item;
        levelScores = ls;
        levelTimes = lt;
        levelBoxes = lb;
        levelTruckee = ltr;
        levelLocks = ll;
    }


}

// Only lets the types that make up the save data be read back from the save file.
internal sealed class SaveDataBinder : SerializationBinder {

    /// <summary>
    /// Rebuilds the assembly-qualified type name; an unresolved or disallowed type throws, which
    /// aborts Load.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName) {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsAllowed(type)) {
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
        return type;
    }

    /// <summary>
    /// Arrays are judged by their element type, so bool[] passes through bool. Generic types from
    /// System.Collections.Generic in List&lt;&gt;'s assembly pass when every type argument does;
    /// Dictionary&lt;int, bool[]&gt; is checked as int and bool[].
    /// </summary>
    static bool IsAllowed(Type type) {
        if (type.IsArray) {
            return IsAllowed(type.GetElementType());
        }
        if (type.IsPrimitive || type == typeof(string) || type == typeof(SaveData) || type == typeof(Item) || type == typeof(Item.ItemType)) {
            return true;
        }
        if (type.IsGenericType && type.Assembly == typeof(List<>).Assembly && type.Namespace == "System.Collections.Generic") {
            foreach (Type arg in type.GetGenericArguments()) {
                if (!IsAllowed(arg)) {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}
