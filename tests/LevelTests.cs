/*
 * Plays Level 1 through the host to check the level's scripts. Each test loads the scene, acts
 * through Player clicks, drags and touches or through Host collisions, triggers and frames, and
 * then checks scene objects, sprite and layer names, UI texts, sounds, PlayerPrefs and the
 * GameManager's fields. Boxes, Spawn and Go are shared steps, and Finish reaches the end of the
 * level at a chosen time. Several tests write static fields such as Timer.Sec, Timer.Min,
 * LevelLoader.dif and Time.timeScale directly to set up a case, so the order of steps inside a
 * test matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest {

    /// <summary>
    /// Every Box-tagged object except GroundLeft, which carries the tag too; a fresh Level 1 has
    /// two of them, since two spawns bring the count to 4.
    /// </summary>
    static GameObject[] Boxes => GameObject.FindGameObjectsWithTag("Box").Where(b => b.name != "GroundLeft").ToArray();

    /// <summary>
    /// The popup click is not asserted, so this helper works whether or not the level popup is
    /// still up. The new box is taken as the last Box-tagged object found.
    /// </summary>
    static GameObject Spawn() {
        Player.Click(Ui("LevelPopup/OK"));
        Click(Ui("Spawn"));
        return GameObject.FindGameObjectsWithTag("Box").Last();
    }

    /// <summary>
    /// Starts driving through PhaseManager rather than the Go button, then runs the given number of
    /// frames, one by default.
    /// </summary>
    static void Go(int frames = 1) {
        Object.FindObjectOfType<PhaseManager>().BeginDrivingPhase();
        Host.Frames(frames);
    }

    static Collider2D Collider(string path) => Find(path).GetComponent<Collider2D>();

    [Fact]
    public void SpawningCountsLayersAndTrashesBoxes() {
        // Two starting boxes plus two spawns give 4 of 10. Spawned boxes take sorting layers 1 and
        // 2 in order, and trashing the first moves the second from layer 2 down to 1.
        Load("Level 1");
        GameObject first = Spawn();
        GameObject second = Spawn();
        Host.Frame();
        Assert.Equal("Boxes: 4/10", TextOf(Ui("BoxCount")));
        Assert.Equal(new[] { "1", "2" }, new[] { first, second }.Select(b => b.GetComponent<SpriteRenderer>().sortingLayerName));
        Host.Collide(Find("Road/Trash"), first);
        Host.Frame();
        Assert.False(first);
        Assert.Equal("Boxes: 3/10", TextOf(Ui("BoxCount")));
        Assert.Equal("1", second.GetComponent<SpriteRenderer>().sortingLayerName);
        GameObject[] spawned = new GameObject[8];
        for (int i = 0; i < 8; i++) {
            spawned[i] = Spawn();
        }
        Assert.Equal("Boxes: 10/10", TextOf(Ui("BoxCount")));
        Assert.Equal(10, Boxes.Length);

        // Boxes that broke by themselves drop out of the layer order of later spawns and removals.
        Host.Frame();
        Host.Collide(spawned[0], Find("Road/Water"));
        Host.Frame();
        GameObject last = Spawn();
        Assert.Equal("8", last.GetComponent<SpriteRenderer>().sortingLayerName);
        // Each of the next two removals, second by water and spawned[6] by the trash, moves the
        // last box down one layer, from 8 to 6. The trash collision takes effect without a frame.
        Host.Collide(second, Find("Road/Water"));
        Host.Frame();
        Host.Collide(Find("Road/Trash"), spawned[6]);
        Assert.Equal("6", last.GetComponent<SpriteRenderer>().sortingLayerName);
    }

    [Fact]
    public void BoxesAreDraggedWhileLoading() {
        Load("Level 1");
        GameObject dock = Boxes[0];
        Object.FindObjectOfType<PhaseManager>().startLoadingBoxes();
        Assert.True(dock.GetComponent<ClickAndDrag>().isDraggable);
        Assert.Equal("Truck loading", Truck.GetComponent<SpriteRenderer>().sprite.name);
        // The box ends exactly at the dragged point (0, 3).
        Player.Drag(dock, new Vector3(0, 3));
        Assert.Equal(0, dock.transform.position.x, 3);
        Assert.Equal(3, dock.transform.position.y, 3);

        // The child sits at (0, 4), one unit above the dock, and keeps that world position when
        // parented. Dragging it by (+1, +1) to (1, 5) moves the dock by the same offset, from (0,
        // 3) to (1, 4).
        GameObject child = Boxes[1];
        child.transform.position = new Vector3(0, 4);
        child.transform.SetParent(dock.transform, true);
        Player.Drag(child, new Vector3(1, 5));
        Assert.Equal(1, dock.transform.position.x, 3);
        Assert.Equal(4, dock.transform.position.y, 3);
        // While the game is paused, a drag leaves the dock where it was.
        Time.timeScale = 0;
        Player.Drag(dock, new Vector3(-5, 5));
        Assert.Equal(1, dock.transform.position.x, 3);
    }

    [Fact]
    public void ToolsUseItemsAndMarkTheBoxes() {
        // The save holds two tapes, one plank and one strap, shown as x2, x1 and x1 on the tool
        // buttons.
        LoadWith("Level 1", 0, ("Tape", 2, Item.ItemType.Tool), ("Plank", 1, Item.ItemType.Tool), ("Strap", 1, Item.ItemType.Tool));
        string tools = Ui("UsingTool/Tools/");
        Assert.Equal(new[] { "x2", "x1", "x1" }, new[] { "tape", "plank", "strap" }.Select(t => TextOf(tools + t + "(Clone)/Icon/Count")));
        // Two tape clicks use only one tape (x2 to x1) while the strap goes to x0. Every box ends
        // with the taped-and-strapped sprite, and the plank appears on the truck.
        Click(tools + "tape(Clone)");
        Click(tools + "tape(Clone)");
        Click(tools + "strap(Clone)");
        Click(tools + "plank(Clone)");
        Assert.Equal("x1", TextOf(tools + "tape(Clone)/Icon/Count"));
        Assert.Equal("x0", TextOf(tools + "strap(Clone)/Icon/Count"));
        Assert.All(Boxes, b => Assert.Equal("box taped and strapped", b.GetComponent<SpriteRenderer>().sprite.name));
        Assert.NotNull(Find("plankOnTruck"));
        Assert.Equal(1, PlayerPrefs.GetInt("ToolUsed"));
        // After RestartTools, the plank stays off the truck even when its button is clicked again.
        Click(Ui("UsingTool/RestartTools"));
        Click(tools + "plank(Clone)");
        Assert.Null(Find("plankOnTruck"));
        // The reload shows that the use was saved: tape 1, plank 0 and strap 0, with x1 shown
        // after one frame.
        Load("Level 1");
        Assert.Equal(new[] { 1, 0, 0 }, Game.getItems().Select(i => i.itemAmount));
        Host.Frame();
        Assert.Equal("x1", TextOf(Ui("ToolCounts/TapeAmount")));
    }

    [Fact]
    public void TapeJoinsBoxesAndStrapJoinsTheTruck() {
        Load("Level 1");
        GameObject a = Boxes[0], b = Boxes[1], c = Spawn();
        // Because a carries Tape, touching b gives a a FixedJoint2D to b's body. With canTape
        // false, c makes no joint.
        a.AddComponent<Tape>();
        Host.Collide(a, b, true);
        Assert.Same(b.GetComponent<Rigidbody2D>(), a.GetComponent<FixedJoint2D>().connectedBody);
        c.AddComponent<Tape>().canTape = false;
        Host.Collide(c, b);
        Assert.Null(c.GetComponent<FixedJoint2D>());
        // Meeting c twice still leaves a with two joints, one to b and one to c, so a repeated
        // contact adds none.
        Host.Collide(a, c, true);
        Host.Collide(a, c, true);
        Assert.Equal(2, a.transform.GetComponents<FixedJoint2D>().Length);
        b.AddComponent<Strap>();
        Host.Collide(b, Truck);
        Assert.Same(Truck.GetComponent<Rigidbody2D>(), b.GetComponent<FixedJoint2D>().connectedBody);
    }

    [Fact]
    public void DrivingMakesBodiesDynamicAndThePedalsTurnTheTires() {
        Load("Level 1");
        GameObject box = Boxes[0];
        box.AddComponent<Tape>();
        // Driving makes the truck dynamic, gives boxes a gravity scale of 1.1, removes their
        // dragging and moves the facade to the Default layer. Each box's CheatPrevent child lasts
        // three more frames, and tape can no longer join boxes after that.
        Go();
        Assert.Equal(RigidbodyType2D.Dynamic, Truck.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(1.1f, box.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Null(box.GetComponent<ClickAndDrag>());
        Assert.Equal("Default", Find("TruckFacade").GetComponent<SpriteRenderer>().sortingLayerName);
        Assert.NotNull(box.transform.Find("CheatPrevent"));
        Host.Frames(3);
        Assert.Null(box.transform.Find("CheatPrevent"));
        Assert.False(box.GetComponent<Tape>().canTape);

        // Traced frame by frame: two gas frames reach -200; one frame with the truck at speed 20
        // gives -100; a braking frame gives -50; a frame after release gives -25, halving each
        // step.
        Rigidbody2D tire = TruckController.truck.tires[1].GetComponent<Rigidbody2D>();
        Player.Touch("GasPedal", true);
        Host.Frames(2);
        Assert.Equal(-200, tire.angularVelocity);
        Truck.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        Host.Frame();
        Assert.Equal(-100, tire.angularVelocity);
        Player.Touch("GasPedal", false);
        Player.Touch("BrakePedal", true);
        Assert.True(Find("Sounds/Brake").GetComponent<AudioSource>().isPlaying);
        Host.Frame();
        Assert.Equal(-50, tire.angularVelocity);
        Player.Touch("BrakePedal", false);
        Host.Frame();
        Assert.Equal(-25, tire.angularVelocity);

        // A tilt of 0.05 with the truck grounded gives no spin. A tilt of 0.3 with the truck
        // lifted to y 5 gives -30 and clears grounded.
        Assert.True(TruckController.truck.grounded);
        Host.Acceleration = new Vector3(0.05f, 0, 0);
        Host.Frame();
        Assert.Equal(0, Truck.GetComponent<Rigidbody2D>().angularVelocity);
        Host.Acceleration = new Vector3(0.3f, 0, 0);
        Truck.transform.position = new Vector3(0, 5);
        Host.Frame();
        Assert.Equal(-30, Truck.GetComponent<Rigidbody2D>().angularVelocity, 3);
        Assert.False(TruckController.truck.grounded);
    }

    [Fact]
    public void BoxesBreakOnGroundLoseCheatPreventAndTheTruck() {
        Load("Level 1");
        GameObject ground = Find("Road/Ground");
        // While loading, boxes[0] survives touching the ground and another box's CheatPrevent.
        // Water then destroys it, adding exactly one explosion and playing the break sound.
        GameObject[] boxes = { Boxes[0], Boxes[1], Spawn(), Spawn() };
        Host.Collide(boxes[0], ground);
        Host.Trigger(boxes[0], boxes[1].transform.Find("CheatPrevent").GetComponent<Collider2D>());
        Assert.True(boxes[0]);
        int explosions = Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name == "Explosion(Clone)");
        Host.Collide(boxes[0], Find("Road/Water"));
        Host.Frame();
        Assert.False(boxes[0]);
        Assert.Equal(explosions + 1, Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name == "Explosion(Clone)"));
        AudioSource sound = Find("Sounds/BreakBox").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        // The sound flag is cleared by hand so that the next break can be seen. boxes[1] is set to
        // break silently.
        sound.isPlaying = false;
        boxes[1].GetComponent<DestroyBox>().silentBreak = true;
        Go();
        // In the driving phase boxes[1] survives its own CheatPrevent. The pairings of boxes[3]'s
        // CheatPrevent with boxes[2] and with the truck leave both boxes[2] and boxes[3]
        // destroyed.
        Host.Trigger(boxes[1], boxes[1].transform.Find("CheatPrevent").GetComponent<Collider2D>());
        Host.Trigger(boxes[2], boxes[3].transform.Find("CheatPrevent").GetComponent<Collider2D>(), true);
        Host.Trigger(Truck, boxes[3].transform.Find("CheatPrevent").GetComponent<Collider2D>());
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, boxes.Skip(1).Select(b => (bool)b));
        Assert.True(sound.isPlaying);
        sound.isPlaying = false;
        // The silent box breaks on the ground without playing the sound.
        Host.Collide(boxes[1], ground, true);
        Host.Frame();
        Assert.False(boxes[1]);
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void LosingOpensTheFinishMenu() {
        Load("Level 1");
        Game.addCoins(3);
        // The truck in the water opens the lose menu, removes the pause button, pauses the game
        // and sets Finished to 1.
        Host.Collide(Truck, Find("Road/Water"));
        Assert.NotNull(Find(Ui("LoseMenu")));
        Assert.Null(Find(Ui("PauseButton")));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Finished"));

        // Removing every Box-tagged object, GroundLeft included, also opens the lose menu after
        // two frames. The three coins added before the first loss are still counted.
        Load("Level 1");
        foreach (GameObject box in GameObject.FindGameObjectsWithTag("Box")) {
            Object.Destroy(box);
        }
        Host.Frames(2);
        Assert.NotNull(Find(Ui("LoseMenu")));
        Assert.Null(Find("Sounds/Gas"));
        Assert.Equal(3, Game.getCoin());
    }

    /// <summary>
    /// Splits seconds into the timer's fields, for example 72 into Min 1 and Sec 12. It runs a
    /// frame at timeScale 0 so the time stays put, then touches the finish with the truck and runs
    /// one more frame.
    /// </summary>
    static void Finish(float seconds, int difficulty = 0) {
        LevelLoader.dif = difficulty;
        Timer.Min = (int)(seconds / 60);
        Timer.Sec = seconds % 60;
        Time.timeScale = 0;
        Host.Frame();
        Host.Trigger(Find("Road/Finish"), Truck.GetComponent<Collider2D>());
        Host.Frame();
    }

    [Fact]
    public void FinishingRatesUnlocksAndPays() {
        Load("Level 1");
        Spawn();
        Game.addCoins(7);
        // At difficulty 0, 25 s is under the 30 s mark, so it earns three stars and a bonus of 20.
        // The 7 coins added first plus 50 earned give 57 in the reloaded menu, and level 1 medium
        // and level 2 easy open.
        Finish(25);
        Assert.NotNull(Find(Ui("VictoryMenu/ThreeStars")));
        Assert.Null(Find(Ui("VictoryMenu/TwoStars")));
        Assert.Equal(20, EndOfLevel.timeBonus);
        Assert.Equal("Time: 0:25.0   Bonus: 20", TextOf(Ui("VictoryMenu/TimeBonus")));
        Assert.Equal("Boxes Delivered: 4", TextOf(Ui("VictoryMenu/BoxesDelivered")));
        Assert.Equal("Coins Earned: 50", TextOf(Ui("VictoryMenu/FinalScore")));
        Assert.Null(Find(Ui("PauseButton")));
        Assert.True(Find("Sounds/Victory").GetComponent<AudioSource>().isPlaying);
        Load("MenuTest");
        Assert.Equal(57, Game.getCoin());
        Assert.Equal("Time: 0:25.0", Game.levelTimes[0]);
        Assert.Equal(new[] { 4, 3 }, new[] { Game.levelBoxes[0], Game.levelTruckee[0] });
        Assert.False(Game.getLevelLocks(1)[1]);
        Assert.False(Game.getLevelLocks(2)[0]);
    }

    [Fact]
    public void StarThresholdsAndUnlocksByLevelAndDifficulty() {
        Load("Level 1");
        EndOfLevel end = Object.FindObjectOfType<EndOfLevel>();
        LevelLoader.dif = 0;
        // On level 1 at difficulty 0, 29.9 s gives 20, 30 s gives 10 and 40 s gives 0, while the
        // best of three stars is kept.
        Timer.Sec = 29.9f;
        Assert.Equal(20, end.getTimeBonus());
        Timer.Sec = 30f;
        Assert.Equal(10, end.getTimeBonus());
        Timer.Sec = 40f;
        Assert.Equal(0, end.getTimeBonus());
        Assert.Equal(3, Game.levelTruckee[0]);

        // After lockAllLevels, a medium result with the timer still at 40 s opens level 1's hard
        // entry but not level 2's easy one.
        Game.lockAllLevels();
        LevelLoader.dif = 1;
        end.getTimeBonus();
        Assert.Equal(new[] { false, true, false, true, true }, Game.getLevelLocks(1));
        Assert.True(Game.getLevelLocks(2)[0]);
        // Timer.Min stays 2 from here. Level 9 custom at 2:04.9 gives 10 and leaves level 10 as
        // lockAllLevels set it, while level 10 easy at the same time gives 0 but opens level 10
        // medium.
        LevelLoader.dif = 3;
        LevelLoader.curLevel = "Level 9";
        Timer.Min = 2;
        Timer.Sec = 4.9f;
        Assert.Equal(10, end.getTimeBonus());
        Assert.Equal(new[] { true, true, true, true, false }, Game.getLevelLocks(10));
        LevelLoader.dif = 0;
        LevelLoader.curLevel = "Level 10";
        Assert.Equal(0, end.getTimeBonus());
        Assert.False(Game.getLevelLocks(10)[1]);

        // A level name past Level 10 gives 23, level 1 keeps only easy open, and the first two
        // best-star entries stay 3 and 0.
        Game.lockAllLevels();
        LevelLoader.curLevel = "Level 11";
        Assert.Equal(23, end.getTimeBonus());
        Assert.Equal(new[] { false, true, true, true, true }, Game.getLevelLocks(1));
        Assert.Equal(new[] { 3, 0 }, Game.levelTruckee.Take(2));
    }

    [Fact]
    public void BestTimeComparesMinutesThenSeconds() {
        // Starting from a best of 1:05, 72 s (1:12) keeps it and 62 s (1:02) replaces it. 59 s
        // (0:59) replaces it too although its seconds are larger, since fewer minutes win.
        foreach (var (seconds, best) in new[] { (72f, "Time: 1:05.0"), (62f, "Time: 1:02.0"), (59f, "Time: 0:59.0") }) {
            Load("Level 1");
            Game.levelTimes[0] = "Time: 1:05.0";
            Finish(seconds);
            Assert.Equal(best, Game.levelTimes[0]);
        }
    }

    [Fact]
    public void BoxesDeliveredKeepsTheBestUpToTen() {
        // A finish with only the starting boxes keeps the best of 5. After eight spawns the level
        // holds 10 boxes, and the best becomes 10.
        Load("Level 1");
        Game.levelBoxes[0] = 5;
        Finish(25);
        Assert.Equal(5, Game.levelBoxes[0]);
        Load("Level 1");
        for (int i = 0; i < 8; i++) {
            Spawn();
        }
        Finish(25);
        Assert.Equal(10, Game.levelBoxes[0]);
    }

    [Fact]
    public void TrafficLightsFineWaitAndWarn() {
        Load("Level 1");
        Host.Frame();
        Assert.NotNull(Find(Ui("TrafficWarning")));
        Game.addCoins(12);
        Timer.Sec = 3;
        Collider2D truck = Truck.GetComponent<Collider2D>();
        // Two triggers on one light fine only once: 10 s is added to the timer (3 to 13) and 5
        // coins are taken (12 to 7). The ticket UI stays up after 45 frames, is gone by 55, and
        // the fine survives a reload.
        Host.Trigger(Find("Road/TrafficLight"), truck);
        Host.Trigger(Find("Road/TrafficLight"), truck);
        Assert.Equal(13, Timer.Sec);
        Assert.Equal(7, Game.getCoin());
        Assert.True(Find(Ui("TrafficLightUI")).GetComponent<Image>().enabled);
        Assert.True(Find(Ui("TrafficLightUI/TicketText")).GetComponent<Text>().enabled);
        Assert.True(Find("Sounds/RanLight").GetComponent<AudioSource>().isPlaying);
        Host.Frames(45);
        Assert.NotNull(Find(Ui("TrafficLightUI")));
        Host.Frames(10);
        Assert.Null(Find(Ui("TrafficLightUI")));
        Load("Level 1");
        Assert.Equal(7, Game.getCoin());

        // With the truck past the light at x 15, the warning is gone. Waiting in WaitArea keeps
        // the light's collider on through 99 frames and turns it off, with the green sprite, by
        // 101.
        Truck.transform.position = new Vector3(15, 1.5f);
        Host.Frame();
        Assert.Null(Find(Ui("TrafficWarning")));
        Host.Trigger(Find("Road/TrafficLight/WaitArea"), truck);
        Host.Frames(99);
        Assert.True(Find("Road/TrafficLight").GetComponent<Collider2D>().enabled);
        Host.Frames(2);
        Assert.False(Find("Road/TrafficLight").GetComponent<Collider2D>().enabled);
        Assert.Equal("green light", Find("Road/TrafficLight").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TimerCountsAndRollsOverTheMinute() {
        Load("Level 1");
        // Ten frames of 0.1 s add up to one second.
        Host.Frames(10, 0.1f);
        Assert.Equal("Time: 0:01.0", TextOf("Timer/TimerText"));
        // 59.85 plus one 0.1 s frame is 59.95, shown as 1:00.0 rather than 0:60.0.
        Timer.Sec = 59.85f;
        Host.Frame(0.1f);
        Assert.Equal("Time: 1:00.0", TextOf("Timer/TimerText"));
        // Min is now 1, so Sec 55 plus the light's 10 s and a 0.1 s frame is 65.1, shown as
        // 2:05.1.
        Timer.Sec = 55;
        Host.Trigger(Find("Road/TrafficLight"), Truck.GetComponent<Collider2D>());
        Host.Frame(0.1f);
        Assert.Equal("Time: 2:05.1", TextOf("Timer/TimerText"));
    }

    [Fact]
    public void CameraFollowsZoomsAndMovesTheScenery() {
        Load("Level 1", 5);
        Assert.Equal(3.05f, Find("Smoke").transform.position.y, 3);
        Host.Frames(3);
        Assert.True(Find("Smoke").transform.position.y < 3.05f);
        Camera camera = Camera.main;
        // One 0.1 s frame puts the camera exactly on the truck at z -10 and moves the hills 1 unit
        // left (10 × 0.5 × 2 × 0.1).
        Truck.transform.position = new Vector3(10, 2);
        Vector3 hills = Find("Background/Hills").transform.position;
        Host.Frame(0.1f);
        Assert.Equal(new[] { 10f, 2f, -10f }, new[] { camera.transform.position.x, camera.transform.position.y, camera.transform.position.z });
        Assert.Equal(hills.x - 10 * 0.5f * 2 * 0.1f, Find("Background/Hills").transform.position.x, 3);
        // While loading, 30 frames of 0.1 s settle the camera at size 5 and x 7, three units left
        // of the truck. Once driving, it widens to 8 and centres on x 10.
        Click(Ui("LevelPopup/OK"));
        Click(Ui("Load"));
        Host.Frames(30, 0.1f);
        Assert.Equal(5, camera.orthographicSize, 1);
        Assert.Equal(7, camera.transform.position.x, 1);
        Go();
        Host.Frames(30, 0.1f);
        Assert.Equal(8, camera.orthographicSize, 1);
        Assert.Equal(10, camera.transform.position.x, 3);
        // The bird moves 0.2 per frame and jumps back to x -20 on meeting BirdEnd.
        float bird = Find("Bird").transform.position.x;
        Host.Frame();
        Assert.Equal(bird + 0.2f, Find("Bird").transform.position.x, 3);
        Host.Trigger(Find("Bird"), Collider("Road/BirdEnd"));
        Assert.Equal(-20, Find("Bird").transform.position.x);
    }
}
