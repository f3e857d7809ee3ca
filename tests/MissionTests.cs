/*
 * Plays missions of the scene through the stub engine. Level starts a mission by name, as a level
 * icon would. Hit and Enter collide with or trigger a named object against the player and then
 * step. The engine holds keys for a count of frames or runs game time, and the tests read texts,
 * animation clips, mover speeds and the fuel bar. Some checks read static state directly:
 * PlayerController.stopPlayer, attack and attack3, LevelManager.lives, and gameplay.count, which
 * picks the dog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The mission scene, started as a level select icon starts it.</summary>
public class MissionTests : SceneTest
{
    static GameObject Player() { return Find("player"); }
    static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    static string Playing(string name) { return Find(name).GetComponent<Animation>().playing; }
    static float Speed(string name) { return Find(name).GetComponent<SWS.minimalMove>().speed; }
    /// <summary>
    /// The bar size is scaled by 200 to read as fuel: a full bar is 200, and after 100 seconds of
    /// drain the bar is near 0.5, which reads as 100.
    /// </summary>
    static float Fuel() { return Find("fuel").GetComponent<Scrollbar>().size * 200; }

    /// <summary>
    /// The Step lets the frame's deferred effects (sounds, spawned clones, score texts) appear.
    /// Tests that need the state just after the collision call Engine.Collide without it.
    /// </summary>
    static void Hit(string name)
    {
        Engine.Collide(Player(), Find(name));
        Engine.Step();
    }

    static void Enter(string name)
    {
        Engine.Trigger(Player(), Find(name));
        Engine.Step();
    }

    /// <summary>The fail sequence ran once, so none left waiting freezes time again after resume.</summary>
    static void ResumeStaysUnfrozen()
    {
        Click<popupwimd>("resume");
        Seconds(0.1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EachMissionSwitchesOnItsObjectsAndPutsThePlayerAtItsStart()
    {
        Level("M1");
        // The && terms bind tighter than ||, so there are three alternatives. The space test drops
        // child objects such as "enemy15 model", so only the enemies themselves count.
        string[] on = Engine.objects.Where(o => o.activeSelf && o.name.StartsWith("enemy") && !o.name.Contains(" ")
            || o.name.StartsWith("girl") && o.activeSelf || o.name.StartsWith("civilian") && o.activeSelf).Select(o => o.name).ToArray();
        Assert.Equal(new[] { "enemy15", "enemy16", "enemy17", "enemy18", "enemy19", "enemy20", "enemy21",
            "girl0", "girl6", "civilian5", "civilian7", "civilian9" }, on);
        // The catches each mission needs: M1 needs 3, which the win test reaches with enemy15,
        // enemy17 and enemy19.
        int[] targets = { 3, 3, 4, 4, 5, 5, 6, 7, 8, 10 };
        for (int m = 1; m <= 10; m++)
        {
            Level("M" + m);
            // Mission m puts the player at start(m-1); for example, M1 starts at start0.
            Assert.Equal(Find("start" + (m - 1)).transform.position.z, Player().transform.position.z);
            Assert.Equal(targets[m - 1].ToString(), Text("targettext"));
        }
        // Checked after the loop, so these are objects that M10 switches on.
        Assert.True(Active("enemy2_9") && Active("civilian10") && Active("girl9") && Active("enemy24"));
    }

    [Fact]
    public void AnUnknownArgumentLeavesEverythingOffAndThePlayerWhereItStands()
    {
        Load("mission");
        Assert.DoesNotContain(Engine.objects, o => o.activeInHierarchy && (o.name.StartsWith("enemy") || o.name.StartsWith("girl") || o.name.StartsWith("civilian")));
        // With no mission argument, the player keeps its scene position, and only the first canvas
        // shows.
        Assert.Equal(-100, Player().transform.position.z);
        Assert.True(On("canvas0") && !On("canvas1"));
    }

    [Fact]
    public void FuelDrainsWithGameTimeWarnsAndAnEmptyTankFails()
    {
        Level("M1");
        Seconds(100);
        // The drain is one unit per second of game time: 200 minus 100 seconds leaves about 100.
        Assert.InRange(Fuel(), 99, 101);
        Seconds(92);
        // At 192 seconds, with 8 units left, the warning canvas shows.
        Assert.True(On("canvas6"));
        Seconds(8);
        // At 200 seconds the tank is empty, so the fail camera takes over and the fail sound
        // plays.
        Assert.True(On("Cam2") && !On("Cam1"));
        var audio = Player().GetComponent<AudioSource>();
        Assert.True(audio.clip.name == "fail" && audio.isPlaying);
        Seconds(3.1);
        // 3.1 seconds later, the fail popup replaces the warning.
        Assert.True(On("canvas1") && !On("canvas6"));
        Seconds(2);
        // After two more seconds, time is frozen.
        Assert.Equal(0, Time.timeScale);
        ResumeStaysUnfrozen();
    }

    [Fact]
    public void CatchingAnEnemyStopsItScoresRefuelsAndStopsThePlayer()
    {
        // One catch adds 100 to a saved 50, so every total text reads 150 and every level text
        // reads 100.
        PlayerPrefs.SetInt("TotalScore", 50);
        Level("M1");
        Engine.Collide(Player(), Find("enemy15"));
        Assert.Equal(0, Speed("enemy15"));
        Assert.False(Active("enemy15 model"));
        Assert.True(PlayerController.stopPlayer);
        // Before the Step, only the direct effects are visible: the enemy has stopped, its model
        // is off and the player is stopped. The sound, the clones and the texts follow the Step.
        Engine.Step();
        Assert.Equal("enemy hit", Find("enemy15").GetComponent<AudioSource>().clip.name);
        Assert.True(Active("ragdoll(Clone)") && Active("blood particles(Clone)"));
        Assert.Equal("2", Text("targettext"));
        Assert.All(new[] { "Screentext", "CongTotalscore", "Failtotalscore", "pauseTotalscoretext" }, t => Assert.Equal("150", Text(t)));
        Assert.All(new[] { "CongLevelscore", "LevelscorePause", "faillevelscoretext" }, t => Assert.Equal("100", Text(t)));
        // Almost no time has drained, so the 200 plus the catch's refuel of 25 gives about 225.
        Assert.InRange(Fuel(), 224, 225);
        Assert.True(On("canvas5"));
        // One second later the enemy is gone and the player's walk speed is 0. The bite canvas
        // closes by three seconds.
        Seconds(1);
        Assert.False(Active("enemy15"));
        Assert.Equal(0, Player().GetComponent<PlayerController>().walkSpeed);
        Seconds(2);
        Assert.False(On("canvas5"));
    }

    [Fact]
    public void WinningPaysTheFuelBonusShowsTheWinCanvasAndSaves()
    {
        Level("M1");
        Hit("enemy15");
        Hit("enemy17");
        Hit("enemy19");
        // Three catches give 300. The rest of the 600 is the fuel bonus, and both the total score
        // and the completed flag are saved at once.
        Assert.Equal("600", Text("Screentext"));
        Assert.Equal(600, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("M1_completed"));
        Seconds(2);
        Assert.True(On("canvas2") && On("Cam2"));
        Seconds(2);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Each catch refuels 25 before the check, so the fuel is set through UpdateFuel. With 2 left
    /// the tank empties before time freezes, and the won mission must not fail.
    /// </summary>
    [Theory]
    [InlineData(30, "500")]
    [InlineData(20, "400")]
    [InlineData(2, "300")]
    public void TheBonusFallsWithTheFuelLeft(float fuelLeft, string score)
    {
        Level("M1");
        Hit("enemy15");
        Hit("enemy17");
        Engine.Collide(Player(), Find("enemy19"));
        // This sets the change that leaves fuelLeft after the pending catch adds 25. For example,
        // with the bar reading 250 and fuelLeft 30, the change is 30 − 250 − 25 = −245, and the
        // later refuel brings the tank back to 30.
        Script<LevelManager>().UpdateFuel(fuelLeft - Fuel() - 25);
        Engine.Step();
        Assert.Equal(score, Text("Screentext"));
        Assert.Equal(int.Parse(score), PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("M1_completed"));
        // After four seconds the clip is still the win sound, so an empty tank after the win does
        // not trigger the fail sequence.
        Seconds(4);
        Assert.Equal("win", Player().GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void EnemiesWalkWhenFarAndRunScreamingWhenNear()
    {
        Level("M1");
        // enemy16 is out of range, so it walks at speed 4; enemy15 is near the start, so it runs
        // at speed 8 and screams.
        Assert.True(Playing("enemy16") == "Walk" && Speed("enemy16") == 4);
        Assert.True(Playing("enemy15") == "Run" && Speed("enemy15") == 8);
        var audio = Find("enemy15").GetComponent<AudioSource>();
        Assert.True(audio.clip.name == "scream" && audio.isPlaying);
    }

    [Fact]
    public void ThePlayerMovesTurnsJumpsAndAttacksUntilStopped()
    {
        Level("M1");
        var player = Player().transform;
        // One hundredth of a unit per frame is too small; 50 frames of w give about 5 units, which
        // is 0.1 per frame. The 25 frames of s below take back half of that, leaving 2.5.
        Engine.Hold("w", 50);
        Assert.InRange(player.position.z, 4.9, 5.1);
        Assert.Equal("run", Playing("player"));
        Engine.Hold("s", 25);
        Assert.InRange(player.position.z, 2.4, 2.6);
        // Holding d turns the player, so running forward afterwards moves it along positive x.
        Engine.Hold("d", 50);
        Engine.Hold("w", 50);
        Assert.True(player.position.x > 0.5);
        Engine.Hold("Jump", 1);
        Assert.Equal("jump", Playing("player"));
        Seconds(1.5);
        Engine.Hold("Fire1", 1);
        Assert.True(Playing("player") == "attack" && PlayerController.attack);
        Seconds(1.5);
        Engine.Hold("Fire2", 1);
        Assert.Equal("attack2", Playing("player"));
        Seconds(2.7);
        Engine.Hold("t", 5);
        Assert.True(Playing("player") == "attack3" && PlayerController.attack3);
        // stopPlayer is static and is set directly. While it is set, 20 frames of input move the
        // player not at all.
        PlayerController.stopPlayer = true;
        Vector3 before = player.position;
        Engine.Hold("w", 20);
        Assert.Equal(before, player.position);
    }

    [Fact]
    public void TheRunButtonTogglesWalkingAndLandSwitchesToTheWalkClip()
    {
        Level("M1");
        Engine.Hold("Run", 2); // one press held over two frames toggles once
        // With walking toggled on once, entering Land makes forward movement play the walk clip.
        // Entering Sea brings the run clip back.
        Enter("Land");
        Engine.Hold("w", 2);
        Assert.Equal("walk", Playing("player"));
        Enter("Sea");
        Engine.Hold("w", 2);
        Assert.Equal("run", Playing("player"));
    }

    [Fact]
    public void TheBiteSceneShowsTheTargetThenReturnsControl()
    {
        Level("M1");
        Hit("enemy15");
        Assert.True(Active("target8"));
        Seconds(1);
        Assert.Equal("biteHigh", Playing("player"));
        Assert.True(On("Cam2") && !On("Cam1"));
        // The blood clone is spawned at x 16, which is not where the player stands.
        Assert.Contains(Engine.objects, o => o.name == "blood particles(Clone)" && o.transform.position.x == 16);
        Seconds(3);
        // Four seconds after the catch, control is back: the main camera, CFPP, and a walk speed
        // of 10.
        Assert.True(On("Cam1") && !On("Cam2") && Active("CFPP"));
        Assert.False(PlayerController.stopPlayer || Active("target8"));
        Assert.Equal(10, Player().GetComponent<PlayerController>().walkSpeed);
    }

    [Fact]
    public void TheDeathFieldKillsOnceAndFails()
    {
        Level("M1");
        Enter("DeathField");
        Assert.Equal("die", Playing("player"));
        Seconds(2);
        // One death takes one life, leaving 2, and the player goes back to idle.
        Assert.Equal(2, LevelManager.lives);
        Assert.True(Playing("player") == "idle" && On("Cam2"));
        Seconds(1.5);
        Assert.True(On("canvas1"));
        Seconds(1.5);
        Assert.Equal(0, Time.timeScale);
        ResumeStaysUnfrozen();
    }

    [Fact]
    public void PickupsWithTheSevenTagsAreSwitchedOffAndOthersStay()
    {
        Level("M1");
        string[] tags = { "PetrolPump", "RedCar", "BurningHouse", "Truck", "Child", "Civilan", "Farm" };
        foreach (string tag in tags) Enter(tag);
        Enter("Tree");
        // Only objects with these seven tags are switched off. "Civilan" is matched as spelled,
        // and Tree stays on.
        Assert.All(tags, t => Assert.False(Active(t)));
        Assert.True(Active("Tree"));
        Click<LevelManager>("BonusCollected");
        var audio = Player().GetComponent<AudioSource>();
        Assert.True(audio.clip.name == "bonus" && audio.isPlaying);
    }

    [Fact]
    public void CiviliansWalkRunAndPutTheirHandsUpOnce()
    {
        Level("M1");
        Assert.Equal("Walk", Playing("civilian5"));
        Seconds(4);
        Assert.Equal("Run", Playing("civilian5"));
        Seconds(13);
        // About 17 seconds in, the civilian puts its hands up and stops. When its speed is set
        // back to 1 afterwards, it stays at 1, so the stop is not applied again.
        Assert.True(Playing("civilian5") == "HandsUp" && Speed("civilian5") == 0);
        Find("civilian5").GetComponent<SWS.minimalMove>().speed = 1;
        Seconds(1);
        Assert.Equal(1, Speed("civilian5"));
    }

    [Fact]
    public void TheChosenDogIsShown()
    {
        // gameplay.count is set before the mission loads; for example, a count of 2 leaves only
        // dog2 active.
        gameplay.count = 2;
        Level("M1");
        Assert.Equal(new[] { "dog2" }, Script<dogsactive>().germanshepherds.Where(d => d.activeSelf).Select(d => d.name));
    }

    [Fact]
    public void TheRagdollIsHiddenASecondAfterItAppears()
    {
        Level("M1");
        Hit("enemy15");
        // The ragdoll is hidden between 0.9 and 1.1 seconds after the catch.
        Seconds(0.9);
        Assert.True(Active("ragdoll(Clone)"));
        Seconds(0.2);
        Assert.False(Active("ragdoll(Clone)"));
    }
}
