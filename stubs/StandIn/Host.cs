// The host's side of the engine stand-in: what Unity's player does outside the scripts. It registers
// scenes and prefabs, loads scenes, steps frames, injects touches, mouse and keys, and resets all.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        class Finger { public Vector2 position, last; public bool began, ended; }
        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>();

        /// <summary>Destroys everything and starts again: no scenes, prefabs, input, time or logs;
        /// PlayerPrefs and saves go under the given folder, which is created as Unity guarantees it exists.</summary>
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            Time.Reset();
            UnityEngine.Random.Reset();
            Debug.lines.Clear();
            fingers.Clear(); keysPressed.Clear(); buttonsHeld.Clear();
            Input.currentTouches = new Touch[0];
            Input.mouse = Vector3.zero;
            Input.keysDown.Clear(); Input.buttons.Clear(); Input.buttonsDown.Clear();
            for (int i = 0; i < 3; i++) Input.mouseButtons[i] = Input.mouseDown[i] = Input.mouseUp[i] = false;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.systemLanguage = SystemLanguage.English;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            Application.openedUrls.Clear();
            Application.quitRequested = false;
            Screen.width = 1024; Screen.height = 768;
            PlayerPrefs.Forget();
            Physics.Reset();
        }

        public static RuntimePlatform Platform { set { Application.platform = value; } }
        public static SystemLanguage Language { set { Application.systemLanguage = value; } }
        public static NetworkReachability Reachability { set { Application.internetReachability = value; } }
        public static bool EchoLog { set { Debug.echo = value; } }
        public static IList<string> Log { get { return Debug.lines; } }
        public static IList<Exception> Exceptions { get { return Engine.exceptions; } }
        public static IList<string> OpenedUrls { get { return Application.openedUrls; } }
        public static bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>The scene names in build order.</summary>
        public static void RegisterScenes(params string[] names) { Engine.sceneNames.Clear(); Engine.sceneNames.AddRange(names); }
        /// <summary>What loading the named scene creates.</summary>
        public static void RegisterScene(string name, Action builder) { Engine.sceneBuilders[name] = builder; }
        /// <summary>A prefab for Resources.Load(path): the builder's objects are assets, never woken.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> builder)
        {
            GameObject prefab = BuildAsset(builder);
            Engine.prefabs[path] = prefab;
            return prefab;
        }
        /// <summary>Builds objects as assets (a prefab that a script's field refers to), never woken.</summary>
        public static GameObject BuildAsset(Func<GameObject> builder)
        {
            Engine.buildingAsset++;
            try { return builder(); }
            finally { Engine.buildingAsset--; }
        }

        /// <summary>Loads a scene now, as the player does at the end of a frame.</summary>
        public static void LoadScene(int index) { Engine.RequestLoad(index); Engine.LoadPending(); }

        /// <summary>Adds objects to the running scene as a scene load does: Awake and OnEnable come once
        /// the builder has set every field.</summary>
        public static T Build<T>(Func<T> builder)
        {
            Engine.BeginDefer();
            try { return builder(); }
            finally { Engine.EndDefer(); }
        }
        public static void Build(Action builder) { Build<object>(() => { builder(); return null; }); }

        public static void Step() { Step(1); }
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                ApplyInput();
                Engine.Frame();
                EndInput();
            }
        }
        public static void RunSeconds(float seconds) { Step(Mathf.CeilToInt(seconds / Time.FrameSeconds)); }
        /// <summary>Steps until the condition holds; false when it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = Mathf.CeilToInt(maxSeconds / Time.FrameSeconds);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step(1);
            }
            return condition();
        }

        // ---- input ----
        public static void TouchDown(int fingerId, Vector2 position) { fingers[fingerId] = new Finger { position = position, last = position, began = true }; }
        public static void TouchMove(int fingerId, Vector2 position) { fingers[fingerId].position = position; }
        public static void TouchUp(int fingerId) { fingers[fingerId].ended = true; }
        /// <summary>A finger down for a frame and up the next, as a tap on the screen.</summary>
        public static void Tap(Vector2 position)
        {
            TouchDown(0, position); Step(1);
            TouchUp(0); Step(1);
        }
        /// <summary>A finger drawn from one point to another over the given frames.</summary>
        public static void Drag(Vector2 from, Vector2 to, int frames)
        {
            TouchDown(0, from); Step(1);
            for (int i = 1; i <= frames; i++) { TouchMove(0, Vector2.Lerp(from, to, (float)i / frames)); Step(1); }
            TouchUp(0); Step(1);
        }
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }
        public static void HoldButton(string name, bool held) { if (held) buttonsHeld.Add(name); else buttonsHeld.Remove(name); }

        static void ApplyInput()
        {
            List<Touch> touches = new List<Touch>();
            foreach (KeyValuePair<int, Finger> kv in fingers)
            {
                Finger f = kv.Value;
                TouchPhase phase = f.began ? TouchPhase.Began : f.ended ? TouchPhase.Ended : f.position != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
                touches.Add(new Touch { fingerId = kv.Key, position = f.position, tapCount = 1, phase = phase });
            }
            Input.currentTouches = touches.ToArray();
            bool down = touches.Count > 0 && touches[0].phase != TouchPhase.Ended;
            if (touches.Count > 0) Input.mouse = touches[0].position;
            Input.mouseDown[0] = down && !Input.mouseButtons[0];
            Input.mouseUp[0] = !down && Input.mouseButtons[0];
            Input.mouseButtons[0] = down;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            Input.buttonsDown.Clear();
            foreach (string b in buttonsHeld) if (!Input.buttons.Contains(b)) Input.buttonsDown.Add(b);
            Input.buttons.Clear();
            Input.buttons.UnionWith(buttonsHeld);
        }

        static void EndInput()
        {
            List<int> gone = new List<int>();
            foreach (KeyValuePair<int, Finger> kv in fingers)
            {
                if (kv.Value.ended) gone.Add(kv.Key);
                kv.Value.began = false;
                kv.Value.last = kv.Value.position;
            }
            foreach (int id in gone) fingers.Remove(id);
        }
    }
}
