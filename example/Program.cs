// The console host: does what Unity and the player would. It builds the scenes, starts at the
// first one and reads one command a line (see README.md); each action is followed by a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

// Registers the scene builders, loads the first scene of the build order and runs one frame, so
// its scripts have had Awake and Start before the first command. Each input line then becomes a
// command word and an argument, which map onto Engine calls. Commands that change the game end
// with Step, which also covers a scene load, and report the scene and clock through Status. The
// loop stops once the quit flag is set or input ends.
Scenes.Register();
Engine.Load(Engine.buildOrder[0]);
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // At most two parts: "hold W 30" gives "hold" and "W 30", and the hold case splits that again
    // into key W and 30 frames.
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    string arg = words.Length > 1 ? words[1] : "";
    // Looked up again before every command among active objects only, so hit and enter use
    // whatever is tagged Player now, and report none in a scene without one.
    GameObject player = GameObject.FindGameObjectWithTag("Player");
    switch (words[0])
    {
        case "load": Engine.Load(arg); Step(); break;
        case "level": MadLevel.LoadLevelByName(arg); Step(); break;
        case "frames": for (int i = int.Parse(arg); i > 0; i--) Engine.Frame(); Status(); break;
        case "press": Engine.Hold(arg, 1); Status(); break;
        case "hold": Engine.Hold(arg.Split(' ')[0], int.Parse(arg.Split(' ')[1])); Status(); break;
        case "click":
            string[] call = arg.Split(' ');
            Component script = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == call[0]);
            if (script == null) Console.WriteLine("no active " + call[0]);
            else { Engine.Call(script, call[1]); Step(); }
            break;
        // The click is seen by the OnGUI pass of the frame that follows; if that button loaded a
        // scene, Step then runs the new scene's first frame.
        case "gui": Engine.ClickGui(arg); Engine.Frame(); Step(); break;
        case "hit": Touch(player, arg, Engine.Collide); break;
        case "enter": Touch(player, arg, Engine.Trigger); break;
        case "show": Show(arg); break;
        case "prefs":
            if (arg != "") PlayerPrefs.SetString(arg.Split(' ', 2)[0], arg.Split(' ', 2)[1]);
            else foreach (var p in PlayerPrefs.values) Console.WriteLine("  " + p.Key + " = " + p.Value);
            break;
        case "quit": Engine.quit = true; break;
        default: Console.WriteLine("unknown command " + words[0]); break;
    }
}

static void Step()
{
    Engine.Step();
    Status();
}

static void Status()
{
    // The clock grows by 0.02 s times timeScale each frame: 50 frames at timeScale 1 print 1.00 s,
    // and at timeScale 0 it stands still.
    Console.WriteLine("[" + Engine.sceneName + "] game time " + Engine.clock.ToString("0.00") + " s, timeScale " + Time.timeScale);
}

static void Touch(GameObject player, string name, Action<GameObject, GameObject> deliver)
{
    GameObject other = Engine.Find(name);
    if (player == null || other == null) Console.WriteLine("no player or no " + name);
    else { deliver(player, other); Step(); }
}

static void Show(string name)
{
    if (name != "")
    {
        GameObject one = Engine.Find(name);
        Console.WriteLine(one == null ? "no " + name : Describe(one));
        return;
    }
    Console.WriteLine("scene " + Engine.sceneName + " (" + Application.loadedLevel + "), timeScale " + Time.timeScale
        + ", volume " + AudioListener.volume + ", level " + MadLevel.currentLevelName + " (" + MadLevel.arguments + ")");
    foreach (string drawn in GUI.drawn) Console.WriteLine("  gui " + drawn.Replace("\n", "\\n"));
    foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) Console.WriteLine(Describe(o));
}

static string Describe(GameObject o)
{
    var parts = new List<string> { "  " + o.name + (o.activeInHierarchy ? "" : " (inactive)") };
    if (o.tag != "Untagged") parts.Add("tag " + o.tag);
    if (o.layer != 0) parts.Add("layer " + o.layer);
    parts.Add("at " + o.transform.position);
    // A switch takes the first case that matches, so the Behaviour case, placed last, only names
    // scripts no earlier case caught; components that are not Behaviours, such as Transform, add
    // nothing.
    foreach (Component c in o.GetComponents<Component>())
        switch (c)
        {
            case Text t: parts.Add("text \"" + t.text.Replace("\n", "\\n") + "\""); break;
            case Scrollbar s: parts.Add("size " + s.size.ToString("0.###")); break;
            case Image i: parts.Add("sprite " + (i.sprite == null ? "none" : i.sprite.name)); break;
            case Animation a: parts.Add("animation " + (a.playing ?? "none")); break;
            case AudioSource s: parts.Add("audio " + (s.clip == null ? "none" : s.clip.name) + (s.isPlaying ? " playing" : " stopped")); break;
            case SWS.minimalMove m: parts.Add("speed " + m.speed); break;
            case PlayerController p: parts.Add("walkSpeed " + p.walkSpeed + ", stopPlayer " + PlayerController.stopPlayer); break;
            case LevelManager l: parts.Add("lives " + LevelManager.lives + ", health " + LevelManager.playerH); break;
            case Behaviour b: parts.Add(b.GetType().Name + (b.enabled ? " on" : " off")); break;
        }
    return string.Join(", ", parts);
}
