// Stand-in for the Unity engine (UnityEngine): the host's side of the frame loop, scene loading,
// Time, Input, Application, Resources and Debug. Plain: no real player, only what the game's
// scripts, the host and the tests call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float remaining; }
        internal class ClipEvent { public Animator animator; public int generation, layer, token; public float remaining; public Action action; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static AsyncOperation loading;
        internal static int building, frameCount;

        public static int Scene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<Exception> Errors = new List<Exception>();
        public static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        public static void Register(int index, Action builder) => builders[index] = builder;

        // Destroys every object that is not kept across loads, then builds the scene.
        public static void LoadScene(int index)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) go.DestroyTree();
            Scene = index;
            building++;
            try { builders[index](); }
            finally { building--; }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        // Takes an object tree out of the scene, as a prefab asset: it stays asleep and survives loads.
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            go.isAsset = true;
            foreach (var child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        public static void Press(KeyCode key) => keys.Add(key);

        public static void Focus(bool focus)
        {
            foreach (var mb in ActiveBehaviours()) Messages.Call(mb, "OnApplicationFocus", focus);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        // Forgets everything: a fresh engine for the next test.
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) go.DestroyTree();
            objects.Clear(); coroutines.Clear(); invokes.Clear(); clipEvents.Clear(); keys.Clear(); Errors.Clear();
            loading = null; Scene = -1; QuitRequested = false;
            Time.timeScale = 1; Time.time = 0;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is MonoBehaviour mb && mb.onEnabled) list.Add(mb);
            return list;
        }

        // One frame: loading, physics and triggers, Start and Update, coroutines, invokes and clip
        // events, visibility, then the pressed keys are cleared.
        public static void Step()
        {
            frameCount++;
            float dt = FrameTime;
            // Each frame lasts exactly FrameTime times timeScale; Unity measures the real time
            // between frames.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            if (loading != null)
            {
                if (loading.progress < 0.9f) loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                else
                {
                    var op = loading;
                    loading = null;
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            // Physics steps once per frame with that frame's delta, and no FixedUpdate is sent;
            // Unity steps physics on a fixed timestep, 0.02 s by default, and calls FixedUpdate at
            // each step.
            Physics2D.Step(Time.deltaTime);
            var behaviours = ActiveBehaviours();
            foreach (var mb in behaviours)
                if (!mb.started && mb.onEnabled && !mb.destroyed) { mb.started = true; Messages.Call(mb, "Start"); }
            // Unity follows Update with a LateUpdate pass; this stub has none.
            foreach (var mb in behaviours)
                if (mb.onEnabled && !mb.destroyed) Messages.Call(mb, "Update");

            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.frame == frameCount) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                co.wait -= Time.deltaTime;
                if (co.wait <= 1e-5f) co.Advance();
            }
            coroutines.RemoveAll(co => co.done);

            foreach (var inv in invokes.ToArray())
            {
                inv.remaining -= Time.deltaTime;
                if (inv.remaining > 1e-5f) continue;
                invokes.Remove(inv);
                if (inv.target) Messages.Call(inv.target, inv.method);
            }

            foreach (var ev in clipEvents.ToArray())
            {
                ev.remaining -= Time.deltaTime;
                if (ev.remaining > 1e-5f) continue;
                clipEvents.Remove(ev);
                if (ev.animator && ev.animator.Current(ev) && ev.animator.gameObject.activeInHierarchy)
                {
                    try { ev.action(); }
                    catch (Exception e) { Report(e); }
                }
            }

            Renderer.UpdateVisibility();
            keys.Clear();
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed || mb.gameObject.isAsset) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake"); }
            bool on = mb.gameObject.activeInHierarchy && mb.enabled && !mb.destroyed;
            if (on && !mb.onEnabled) { mb.onEnabled = true; Messages.Call(mb, "OnEnable"); }
            else if (!on && mb.onEnabled) { mb.onEnabled = false; Messages.Call(mb, "OnDisable"); }
        }

        // Wakes, enables or disables a whole tree after its active state changed.
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed || go.isAsset) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Refresh(mb);
                else if (c is Animator anim) anim.SetActive(active);
            }
            if (!go.activeInHierarchy)
                foreach (var co in coroutines) if (co.owner.gameObject == go) co.done = true;
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Escape = 27, Space = 32 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => PlayerLoop.keys.Contains(key);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        // Where saved data goes; a test points it at a folder of its own.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-host");
        public static void Quit() => PlayerLoop.QuitRequested = true;
        public static AsyncOperation LoadLevelAsync(int index) => PlayerLoop.loading = new AsyncOperation { scene = index };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // The placeholder art in the game's Resources folder, copied beside the program.
        static string Path(string name)
        {
            var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (System.IO.Path.GetFileNameWithoutExtension(f) == name) return f;
            return null;
        }

        /// <summary>
        /// Each call makes a new Texture2D that holds only the name; Unity loads the file's asset
        /// and returns the same object on repeated loads.
        /// </summary>
        public static Object Load(string name) => Path(name) == null ? null : new Texture2D { name = name };

        public static T Load<T>(string name) where T : Object
        {
            if (Path(name) == null) return null;
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = name } as T;
            return Load(name) as T;
        }
    }
}
