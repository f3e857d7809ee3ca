// Stand-in for the Unity engine: the host side (not part of Unity's API). The example and the tests
// use it to register and load scenes, run frames, hold keys, click OnGUI buttons and deliver
// collisions and triggers, as the real engine and its physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        public static readonly List<string> buildOrder = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string sceneName;
        internal static string pendingScene;
        /// <summary>Set by Application.Quit: the run is over.</summary>
        public static bool quit;
        /// <summary>Game time, scaled by Time.timeScale.</summary>
        public static double clock;
        /// <summary>What the engine said: opened URLs, quit, scene loads, errors.</summary>
        public static readonly List<string> said = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Register(string name, Action build)
        {
            if (!builders.ContainsKey(name)) buildOrder.Add(name);
            builders[name] = build;
        }

        public static void Say(string line)
        {
            said.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Ends every object of the old scene and builds the new one.</summary>
        public static void Load(string name)
        {
            objects = new List<GameObject>();
            sceneName = name;
            pendingScene = null;
            Action build;
            if (builders.TryGetValue(name, out build))
            {
                build();
                Say("scene " + name + " loaded");
            }
            else Say("scene " + name + " is not in this project: loaded empty");
        }

        /// <summary>Runs one frame; true when it ended with a scene load.</summary>
        public static bool Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            clock += Time.deltaTime;
            Pass("Awake", b => !b.awoken && (b.awoken = true));
            Pass("Start", b => b.enabled && !b.started && (b.started = true));
            Pass("FixedUpdate", b => b.enabled && b.started);
            Pass("Update", b => b.enabled && b.started);
            foreach (MonoBehaviour b in Scripts())
                foreach (Routine r in b.routines.ToList())
                    if (b.gameObject.activeInHierarchy && b.routines.Contains(r) && clock >= r.resumeAt - 1e-6)
                        try { if (!r.Step()) b.routines.Remove(r); }
                        catch (Exception e) { b.routines.Remove(r); Report(b, "coroutine", e); }
            GUI.drawn.Clear();
            Pass("OnGUI", b => b.enabled && b.started);
            GUI.clicked = null;
            Input.down.Clear();
            Input.up.Clear();
            if (pendingScene == null) return false;
            Load(pendingScene);
            return true;
        }

        /// <summary>Runs a frame; when it ended with a scene load, one more, so that the new scene has started.</summary>
        public static void Step()
        {
            if (Frame()) Frame();
        }

        static List<MonoBehaviour> Scripts() { return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }

        static void Pass(string method, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour b in Scripts())
                if (b.gameObject.activeInHierarchy && when(b)) Call(b, method);
        }

        /// <summary>Calls a script's method by name, as Unity does; what it throws is logged.</summary>
        public static void Call(Component script, string method, params object[] args)
        {
            MethodInfo m;
            if (!methods.TryGetValue((script.GetType(), method), out m))
                methods[(script.GetType(), method)] = m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(script, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(script, method, e.InnerException); }
        }

        static void Report(Component script, string where, Exception e)
        {
            Say("exception in " + script.GetType().Name + "." + where + ": " + e.GetType().Name + " " + e.Message
                + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        public static void Hold(string key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(string key)
        {
            if (Input.held.Remove(key)) Input.up.Add(key);
        }

        /// <summary>Holds the key for that many frames; the next frame sees it released.</summary>
        public static void Hold(string key, int frames)
        {
            Hold(key);
            for (int i = 0; i < frames; i++) Frame();
            Release(key);
        }

        /// <summary>The OnGUI button with this label returns true in the next pass.</summary>
        public static void ClickGui(string label) { GUI.clicked = label; }

        public static void Collide(GameObject a, GameObject b)
        {
            Send(a, "OnCollisionEnter", new Collision(b));
            Send(b, "OnCollisionEnter", new Collision(a));
        }

        public static void Trigger(GameObject a, GameObject b)
        {
            Send(a, "OnTriggerEnter", b.GetComponent<Collider>() ?? b.AddComponent<Collider>());
            Send(b, "OnTriggerEnter", a.GetComponent<Collider>() ?? a.AddComponent<Collider>());
        }

        static void Send(GameObject o, string method, object arg)
        {
            if (!o.activeInHierarchy) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Call(b, method, arg);
        }

        public static GameObject Find(string name) { return objects.FirstOrDefault(o => o.name == name); }

        /// <summary>Takes an object and its children out of the scene: an asset that is only copied.</summary>
        public static GameObject Prefab(GameObject o)
        {
            objects.Remove(o);
            foreach (Transform child in o.transform.children) Prefab(child.gameObject);
            return o;
        }

        /// <summary>A new run: no scene, no saved prefs, time running, keys up.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            sceneName = pendingScene = GUI.clicked = null;
            quit = false;
            clock = 0;
            said.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            PlayerPrefs.values.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            GUI.drawn.Clear();
        }
    }
}
