// The host's part: builds the game's scenes in code, with every inspector field the scripts read,
// as the Unity editor's scene files would. Build order: "mainMenu", "Menu", "mission".
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load right after the object list is emptied, and each GameObject
/// joins that list as it is constructed, so a builder only has to create and wire objects.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Registration order is the build order, so mainMenu is the scene the console host loads
        // first; a name registered twice keeps its place and gets the later builder.
        Engine.Register("mainMenu", MainMenuScene);
        Engine.Register("Menu", MenuScene);
        Engine.Register("mission", MissionScene);
    }

    /// <summary>
    /// The parent is set before the position, and the position setter takes world space, so the
    /// coordinates given are world ones: enemy3's model child, given (1, 0, 14) under an enemy at
    /// (1, 0, 14), gets local position (0, 0, 0).
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static T With<T>(string name) where T : Component, new() { return Obj(name).AddComponent<T>(); }
    static AudioClip Sound(string name) { return new AudioClip { name = name }; }
    static AnimationClip Clip(string name) { return new AnimationClip { name = name }; }

    /// <summary>The looping background clip that the click sound gives way to.</summary>
    static void Music(GameObject o, string clip)
    {
        var music = o.AddComponent<AudioSource>();
        music.clip = Sound(clip);
        music.loop = true;
        // Play marks the source playing only when it has a clip, so the clip has to be set first.
        music.Play();
    }

    static void MainMenuScene()
    {
        var menu = With<mainmenu>("mainmenu");
        Music(menu.gameObject, "menu music");
        menu.sound_touch = Sound("click");
        menu.exitwind = With<Canvas>("exitwind");
        menu.ratewind = With<Canvas>("ratewind");
        menu.playbtn = With<Button>("playbtn");
        menu.morebtn = With<Button>("morebtn");
        menu.ratebtn = With<Button>("ratebtn");
        menu.exitbtn = With<Button>("exitbtn");
        menu.volumeBtn = With<Button>("volumeBtn");
        menu.volumeBtn.gameObject.AddComponent<Image>().sprite = new Sprite { name = "on" };
        menu.score = With<Text>("score");
    }

    static void MenuScene()
    {
        var menu = With<MainMenu>("MainMenu");
        menu.guiSkin = new GUISkin { name = "menu skin" };
        menu.EnableSaves = menu.EnableLevelChoice = menu.EnableCredits = menu.EnableLines = true;
        menu.Credits = "Made by the example studio$Thanks for playing";
    }

    static void MissionScene()
    {
        var player = Obj("player", 0, 0, -100);
        // This tag is how the console host finds the player for its hit and enter commands.
        player.tag = "Player";
        player.AddComponent<Animation>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody>();
        var pc = player.AddComponent<PlayerController>();
        pc.idleAnimation = Clip("idle");
        pc.idleAnimation2 = Clip("idle2");
        pc.runAnimation = Clip("run");
        pc.walkAnimation = Clip("walk");
        pc.jumpAnimation = Clip("jump");
        pc.dieAnimation = Clip("die");
        pc.attackAnimation = Clip("attack");
        pc.attackAnimation2 = Clip("attack2");
        pc.attackAnimation3 = Clip("attack3");
        pc.SoundOfAttack = Sound("attack sound");
        pc.SoundOfAttack2 = Sound("attack2 sound");
        pc.SoundOfAttack3 = Sound("attack3 sound");
        pc.useAtack2 = pc.useAtack3 = true;
        pc.timeOfAttack3 = 1;

        var lm = player.AddComponent<LevelManager>();
        lm.OurPlayer = player;
        lm.Screentext = With<Text>("Screentext");
        lm.CongLevelscore = With<Text>("CongLevelscore");
        lm.LevelscorePause = With<Text>("LevelscorePause");
        lm.pauseTotalscoretext = With<Text>("pauseTotalscoretext");
        lm.faillevelscoretext = With<Text>("faillevelscoretext");
        lm.CongTotalscore = With<Text>("CongTotalscore");
        lm.Failtotalscore = With<Text>("Failtotalscore");
        lm.targettext = With<Text>("targettext");
        lm.fuel = With<Scrollbar>("fuel");
        lm.Cam1 = With<Camera>("Cam1");
        lm.Cam2 = With<Camera>("Cam2");
        lm.CFPP = Obj("CFPP");
        // Prefab takes the object out of the scene list, so frames never run its scripts and
        // Engine.Find and tag lookups miss it.
        lm.blodParticles = Engine.Prefab(Obj("blood particles"));
        lm.sound_fail = Sound("fail");
        lm.soundwin = Sound("win");
        lm.CollectingBonusSound = Sound("bonus");
        lm.Canvases = new Canvas[7];
        for (int i = 0; i < 7; i++) lm.Canvases[i] = With<Canvas>("canvas" + i);
        lm.arowLoc = new GameObject[10];
        // Start points run back along z in steps of 0.5: start0 at 0, start9 at -4.5.
        for (int i = 0; i < 10; i++) lm.arowLoc[i] = Obj("start" + i, 0, 0, -0.5f * i);
        lm.target = new GameObject[17];
        for (int i = 0; i < 17; i++)
        {
            lm.target[i] = Obj("target" + i, i, 2, 5);
            // Only target16 starts active; target0 to target15 wait inactive at x 0 to 15, y 2, z
            // 5.
            lm.target[i].SetActive(i == 16);
        }

        var ragdoll = Obj("ragdoll");
        // The script's ragdoll field points into the object that becomes a prefab, so in each
        // Instantiate copy that field is repointed to the copy.
        ragdoll.AddComponent<ragdollfalse>().ragdoll = ragdoll;
        Engine.Prefab(ragdoll);
        // Odd enemies start within 10 to 20 of every start point, even ones beyond 40; all face away.
        lm.enemy = new GameObject[25];
        // enemy0 to enemy24 use n 0 to 24 and enemy2_0 to enemy2_9 go on with 25 to 34, so
        // placement and layer keep cycling across both arrays.
        for (int i = 0; i < 25; i++) lm.enemy[i] = Enemy("enemy" + i, i, lm.Canvases[1], ragdoll);
        lm.enemy2 = new GameObject[10];
        for (int i = 0; i < 10; i++) lm.enemy2[i] = Enemy("enemy2_" + i, i + 25, lm.Canvases[1], ragdoll);
        lm.Girls = new GameObject[10];
        for (int i = 0; i < 10; i++) lm.Girls[i] = Obj("girl" + i, -5, 0, i);
        // Civilians walk through the start points from behind, from 8 + 2i units.
        lm.Civilans = new GameObject[11];
        for (int i = 0; i < 11; i++)
        {
            var civilian = Obj("civilian" + i, 0, 0, -8 - 2 * i);
            civilian.AddComponent<Animation>();
            var mover = civilian.AddComponent<SWS.minimalMove>();
            // At one unit a second along its own z axis, 0.02 a frame at timeScale 1, civilian0
            // starting at z -8 reaches z 0 after 400 frames.
            mover.speed = 1;
            var script = civilian.AddComponent<Civilian>();
            script.other = new[] { player.transform };
            script.example5 = new carStop.ExampleClass5 { moveRef = mover };
            lm.Civilans[i] = civilian;
        }

        var dogs = Obj("dogs").AddComponent<dogsactive>();
        dogs.germanshepherds = new GameObject[4];
        // The dogs are children of the dogs object, so deactivating that object hides all four at
        // once.
        for (int i = 0; i < 4; i++) dogs.germanshepherds[i] = Obj("dog" + i, 0, 0, 0, dogs.gameObject);

        var popup = With<popupwimd>("popup");
        Music(popup.gameObject, "level music");
        popup.sound_touch = Sound("click");
        popup.Pause = With<Canvas>("Pause");

        // One object per tag, named after its tag and placed at (20, 0, 0), so the hit and enter
        // commands can name it.
        foreach (string tag in new[] { "PetrolPump", "RedCar", "BurningHouse", "Truck", "Child", "Civilan", "Farm", "Tree", "DeathField", "Sea", "Land" })
            Obj(tag, 20, 0, 0).tag = tag;
    }

    static GameObject Enemy(string name, int n, Canvas failWind, GameObject ragdoll)
    {
        // x cycles from -2 to 2 with n mod 5, and z is 14 for odd n and 60 for even: n 4 gives (2,
        // 0, 60), n 25 gives (-2, 0, 14).
        var enemy = Obj(name, n % 5 - 2, 0, n % 2 == 1 ? 14 : 60);
        // Layers run 9 to 24 and repeat every 16: n 20 gets layer 13, n 34 layer 11.
        enemy.layer = 9 + n % 16;
        enemy.AddComponent<Animation>();
        enemy.AddComponent<AudioSource>();
        var stop = enemy.AddComponent<carStop>();
        // The mover sits on the enemy itself and its speed starts at 0, so an enemy stays in place
        // until something changes that speed.
        stop.example5 = new carStop.ExampleClass5 { moveRef = enemy.AddComponent<SWS.minimalMove>() };
        stop.failWind = failWind;
        Vector3 at = enemy.transform.position;
        stop.Objectwithanim = Obj(name + " model", at.x, 0, at.z, enemy);
        stop.blood = Obj(name + " blood", at.x, 1, at.z, enemy).transform;
        stop.Ragdoll = ragdoll;
        stop.EnemyPlayer = enemy;
        stop.sound_fail = Sound("enemy hit");
        stop.soundScreeming = Sound("scream");
        return enemy;
    }
}
