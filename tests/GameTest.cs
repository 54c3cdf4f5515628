/*
 * Gives each test a fresh world: the constructor resets the host, points its data path at a new
 * temporary folder and registers the scenes, and Dispose resets again, deletes the folder and
 * fails the test if any error was logged. Parallel runs are turned off, since the host,
 * PlayerPrefs and GameManager.instance are static and shared by all tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world and a fresh data folder, with the example's scenes.</summary>
public abstract class GameTest : IDisposable {

    /// <summary>
    /// Each test instance gets its own folder, so its saves and PlayerPrefs file start empty.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest() {
        Host.Reset();
        Host.DataPath = folder;
        Scenes.Register();
    }

    public void Dispose() {
        // The errors are read before the reset and asserted only after cleanup, so a failing
        // assertion still leaves the host reset and the folder removed.
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        Directory.Delete(folder, true);
        Assert.Empty(errors);
    }

    protected static GameManager Game => GameManager.instance;

    protected static void Load(string scene, int frames = 1) {
        Host.Load(scene);
        Host.Frames(frames);
    }

    /// <summary>A returning player's save with these coins and items, then the scene loaded from it.</summary>
    protected static void LoadWith(string scene, int coins, params (string name, int amount, Item.ItemType type)[] items) {
        Load("MenuTest");
        PlayerPrefs.SetInt("VisitedMain", 1);
        Game.editCoins(coins);
        foreach (var i in items) {
            Game.addItem(new Item { itemName = i.name, itemAmount = i.amount, itemType = i.type });
        }
        Game.Save();
        Load(scene);
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    protected static void Click(string path) => Assert.True(Player.Click(path), path);

    protected static string Ui(string name) => "AllMenus/MenuCanvas/" + name;

    protected static GameObject Truck => TruckController.truck.gameObject;
}
