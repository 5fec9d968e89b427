// The host's side of the engine stand-in: what the engine's player and the device do for the
// game. It resets the world, registers the scenes and prefabs that the project builds in code,
// runs frames, delivers touches, tilts, shakes and the back key, pauses, resumes and quits the
// application, and sets where saved data goes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        public const float FrameTime = 1f / 50f;
        private static readonly List<string> sortingLayers = new List<string>();

        public static IList<string> Log { get { return Debug.Messages; } }
        public static IList<string> OpenedUrls { get { return Application.OpenedUrls; } }
        public static IList<AudioClip> PlayedSounds { get { return AudioSource.Played; } }
        public static bool QuitRequested { get { return Application.QuitRequested; } }

        /// <summary>Destroys every object and forgets scenes, prefabs, time, input, logs and what the other stand-ins recorded.</summary>
        public static void Reset()
        {
            World.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            Debug.Messages.Clear();
            AudioSource.Played.Clear();
            EventSystem.current = null;
            BaseRaycaster.Active.Clear();
            Screen.width = 480;
            Screen.height = 800;
            sortingLayers.Clear();
            sortingLayers.AddRange(new[] { "Default", "foreground", "light", "transition" });
            if (Application.persistentDataPath == null) Application.persistentDataPath = System.IO.Path.GetTempPath();
            Facebook.StandIn.FacebookGraph.Reset();
            OnePF.StandIn.BillingStore.Reset();
            GoogleMobileAds.StandIn.AdMobHost.Reset();
            UnityEngine.Advertisements.StandIn.UnityAdsHost.Reset();
            GoogleAnalytics.StandIn.AnalyticsHits.Reset();
            Valtetia.StandIn.PhoneNotifications.Reset();
        }

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        public static SystemLanguage SystemLanguage { set { Application.systemLanguage = value; } }
        public static RuntimePlatform Platform { set { Application.platform = value; } }

        internal static int SortingLayerId(string name)
        {
            if (!sortingLayers.Contains(name)) sortingLayers.Add(name);
            return sortingLayers.IndexOf(name);
        }

        // ---- scenes and prefabs ----

        /// <summary>Registers a scene: its builder creates the scene's objects, whose Awake runs once all exist.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!World.Scenes.ContainsKey(name)) World.SceneOrder.Add(name);
            World.Scenes[name] = build;
        }

        /// <summary>Registers a prefab that Resources.Load finds under its path; built once, on first load.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.Prefabs[path] = build; }

        /// <summary>Builds a prefab that a scene's field refers to: not in the scene, cloned by Instantiate.</summary>
        public static GameObject Asset(Func<GameObject> build) { return World.BuildAsset(build); }

        /// <summary>Loads a scene at once, as the engine does at start.</summary>
        public static void LoadScene(string name) { World.LoadLevelNow(name); Check(); }

        /// <summary>Builds objects as a scene holds them: their Awake and OnEnable run after the builder returns.</summary>
        public static T Build<T>(Func<T> build)
        {
            World.Defer();
            T result;
            try { result = build(); }
            finally { World.Flush(); }
            Check();
            return result;
        }

        /// <summary>Sets what a trigger of an Animator plays: a state for a time, and a method its clip calls back.</summary>
        public static void SetClip(Animator animator, string trigger, string state, float length, string callback = null, float callbackTime = 0f)
        {
            animator.clips.Add(new Animator.Clip { Trigger = trigger, State = state, Length = length, Callback = callback, CallbackTime = callbackTime });
        }

        // ---- time ----

        public static void Frame() { World.Frame(FrameTime); Check(); }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds, for at most the given time; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
        {
            for (float t = 0; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Script errors are collected as the engine logs them; any left after a host step fail it.</summary>
        public static List<Exception> TakeErrors()
        {
            var errors = World.Errors.ToList();
            World.Errors.Clear();
            return errors;
        }

        private static void Check()
        {
            if (World.Errors.Count == 0) return;
            var e = World.Errors[0];
            World.Errors.Clear();
            throw new InvalidOperationException("A script failed: " + e.Message, e);
        }

        // ---- device ----

        public static Vector3 Acceleration { get { return Input.acceleration; } set { Input.acceleration = value; } }

        /// <summary>Shakes the device: strong acceleration for a few frames, then rest.</summary>
        public static void Shake()
        {
            for (int i = 0; i < 6; i++)
            {
                Input.acceleration = new Vector3(i % 2 == 0 ? 3f : -3f, 0, -1);
                Frame();
            }
            Input.acceleration = new Vector3(0, 0, -1);
            Frame();
        }

        public static void PressBack() { Input.Press(KeyCode.Escape); Frame(); }

        public static void Pause(bool paused)
        {
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) World.Call(mb, "OnApplicationPause", paused);
            Check();
        }

        public static void Quit()
        {
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) World.Call(mb, "OnApplicationQuit");
            Check();
        }

        /// <summary>Delivers a collision to both objects, as the physics engine would.</summary>
        public static void Collide(GameObject a, GameObject b, string message = "OnCollisionEnter2D")
        {
            bool trigger = message.StartsWith("OnTrigger");
            foreach (var pair in new[] { new[] { a, b }, new[] { b, a } })
            {
                var other = pair[1].GetComponent<Collider2D>();
                object arg = trigger ? (object)other : new Collision2D { collider = other };
                pair[0].SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
            Check();
        }

        // ---- touch ----

        // The camera a touch at the world point goes through: the deepest one with a raycaster whose
        // screen holds the point and, for a touch on an object, that draws the object's layer.
        private static Camera CameraFor(Vector3 world, int layer = -1)
        {
            var cameras = Camera.allCameras.Where(c => c.GetComponent<BaseRaycaster>() != null && (layer < 0 || (c.cullingMask & (1 << layer)) != 0)).OrderByDescending(c => c.depth).ToList();
            foreach (var c in cameras)
            {
                var s = c.WorldToScreenPoint(world);
                if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height) return c;
            }
            return layer >= 0 && cameras.Count > 0 ? cameras[0] : Camera.main;
        }

        private static Vector2 ToScreen(Camera camera, Vector3 world) { return camera.WorldToScreenPoint(world); }

        public static Vector3 PointOf(GameObject go)
        {
            var c = go.GetComponent<Collider2D>();
            return c != null ? c.bounds.center : go.transform.position;
        }

        private static void Gesture(IList<Vector3> worldPoints, int layer = -1, bool frameByFrame = false, Action held = null)
        {
            var system = EventSystem.current;
            if (system == null || !system.isActiveAndEnabled) { Frame(); return; }
            var camera = CameraFor(worldPoints[0], layer);
            system.Deliver(worldPoints.Select(p => ToScreen(camera, p)).ToList(), frameByFrame ? (Action)Frame : null, held);
            Check();
            Frame();
        }

        /// <summary>Taps a world point, then runs a frame.</summary>
        public static void Tap(Vector3 world) { Gesture(new[] { world }); }

        /// <summary>Taps the middle of an object's collider (or its position), then runs a frame.</summary>
        public static void Tap(GameObject go) { Gesture(new[] { PointOf(go) }, go.layer); }

        public static void Tap(string objectName)
        {
            var go = GameObject.Find(objectName);
            if (go == null) throw new ArgumentException("No active object named " + objectName);
            Tap(go);
        }

        /// <summary>Presses an object and holds it while the action runs (frames may pass), then releases it and runs a frame.</summary>
        public static void Hold(GameObject go, Action whileHeld) { Gesture(new[] { PointOf(go) }, go.layer, false, whileHeld); }

        /// <summary>Drags from one world point to another in a number of steps, then runs a frame; frame by
        /// frame, a frame runs after each step, as a finger moves.</summary>
        public static void Drag(Vector3 from, Vector3 to, int steps = 10, bool frameByFrame = false) { Drag(from, to, steps, frameByFrame, -1); }

        private static void Drag(Vector3 from, Vector3 to, int steps, bool frameByFrame, int layer)
        {
            var points = new List<Vector3>();
            for (int i = 0; i <= steps; i++) points.Add(Vector3.Lerp(from, to, (float)i / steps));
            Gesture(points, layer, frameByFrame);
        }

        public static void Drag(GameObject go, Vector3 to, int steps = 10, bool frameByFrame = false) { Drag(PointOf(go), to, steps, frameByFrame, go.layer); }

        /// <summary>Drags through the world points in turn, in a number of steps between each two, then runs a frame.</summary>
        public static void Drag(IList<Vector3> path, int steps = 10)
        {
            var points = new List<Vector3> { path[0] };
            for (int p = 1; p < path.Count; p++)
                for (int i = 1; i <= steps; i++) points.Add(Vector3.Lerp(path[p - 1], path[p], (float)i / steps));
            Gesture(points);
        }

        /// <summary>Swipes from an object by a world offset.</summary>
        public static void Swipe(GameObject go, Vector2 offset) { Drag(PointOf(go), PointOf(go) + (Vector3)offset, 3, false, go.layer); }
    }
}
