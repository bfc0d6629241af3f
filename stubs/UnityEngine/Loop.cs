// Stand-in for Unity's player loop: lifecycle calls, coroutines, Time, scene loading, and the stand-in-only EngineLoop that drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: the player and the tests step simulated frames through this.</summary>
    public static class EngineLoop
    {
        /// <summary>Unscaled simulated seconds per frame.</summary>
        public static float frameTime = 0.05f;

        internal static double now;
        internal static int frameCount;
        internal static bool inFrame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<UI.Graphic> dirty = new List<UI.Graphic>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;

        // Objects made while a scene builder or an Instantiate runs: their behaviours wait for Release.
        internal static int holding;
        internal static readonly List<GameObject> held = new List<GameObject>();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RunSeconds(float seconds)
        {
            Step((int)Math.Ceiling(seconds / frameTime - 1e-4));
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            inFrame = true;
            frameCount++;
            // Every frame advances by the fixed frameTime times timeScale, so deltaTime here is
            // the same each frame at a given scale, while Unity measures it from real elapsed
            // time.
            Time.deltaTime = frameTime * Time.timeScale;
            now += Time.deltaTime;
            Behaviour[] all = Behaviours();
            foreach (Behaviour b in all)
            {
                if (!b.started && Runnable(b))
                {
                    b.started = true;
                    object r = Call(b, Start);
                    if (r is IEnumerator e && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(e);
                    }
                }
            }
            foreach (Behaviour b in all)
            {
                if (b.started && Runnable(b))
                {
                    Call(b, Update);
                }
            }
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.done && co.Ready())
                {
                    co.Advance();
                }
            }
            routines.RemoveAll(co => co.done);
            UI.Graphic[] graphics = dirty.ToArray();
            dirty.Clear();
            foreach (UI.Graphic g in graphics)
            {
                if (g.destroyed)
                {
                    continue;
                }
                if (!g.enabled || !g.go.activeInHierarchy || g.go.InPrefab)
                {
                    dirty.Add(g);
                    continue;
                }
                g.dirtyFlag = false;
                try
                {
                    g.Rebuild();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            List<KeyValuePair<Object, double>> due;
            while ((due = pendingDestroys.FindAll(p => p.Value <= now + 1e-5)).Count > 0)
            {
                pendingDestroys.RemoveAll(p => p.Value <= now + 1e-5);
                foreach (KeyValuePair<Object, double> p in due)
                {
                    DestroyNow(p.Key);
                }
            }
            inFrame = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        /// <summary>OnApplicationPause(paused) on every live behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy)
                {
                    Call(b, OnApplicationPause, paused);
                }
            }
        }

        /// <summary>OnApplicationQuit on all, then OnDisable/OnDestroy on all, then PlayerPrefs written.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.awoken && !b.destroyed && b.go.activeInHierarchy)
                {
                    Call(b, OnApplicationQuit);
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT == null && !go.prefabRoot)
                {
                    DestroyNow(go);
                }
            }
            PlayerPrefs.Save();
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadSceneNow(name);
            }
        }

        static void LoadSceneNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT == null && !go.dontDestroy && !go.prefabRoot)
                {
                    DestroyNow(go);
                }
            }
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            holding++;
            try
            {
                build();
            }
            finally
            {
                Release();
            }
        }

        /// <summary>Ends a hold: the held objects' behaviours get Awake and OnEnable, object by object.</summary>
        internal static void Release()
        {
            if (--holding > 0)
            {
                return;
            }
            GameObject[] list = held.ToArray();
            held.Clear();
            foreach (GameObject go in list)
            {
                foreach (Component c in go.comps.ToArray())
                {
                    if (c is Behaviour b && b.deferred)
                    {
                        b.deferred = false;
                        Activate(b);
                    }
                }
            }
        }

        static Behaviour[] Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Component c in components)
            {
                if (c is Behaviour b)
                {
                    list.Add(b);
                }
            }
            return list.ToArray();
        }

        static bool Runnable(Behaviour b)
        {
            return b.awoken && !b.destroyed && b.enabled && b.go.activeInHierarchy && !b.go.InPrefab;
        }

        /// <summary>Awake the first time, then OnEnable, for a live, non-prefab behaviour active in the hierarchy.</summary>
        internal static void Activate(Behaviour b)
        {
            if (b.destroyed || b.deferred || !b.go.activeInHierarchy || b.go.InPrefab)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Awake);
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, OnEnable);
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, OnDisable);
            }
        }

        /// <summary>After SetActive or SetParent: OnEnable / OnDisable down the hierarchy when activeInHierarchy changed.</summary>
        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy == was)
            {
                return;
            }
            foreach (GameObject g in Tree(go))
            {
                foreach (Component c in g.comps.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        if (was)
                        {
                            Deactivate(b);
                            StopRoutines(b);
                        }
                        else
                        {
                            Activate(b);
                        }
                    }
                }
            }
        }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform t in list[i].transform.children)
                {
                    list.Add(t.go);
                }
            }
            return list;
        }

        static void StopRoutines(Behaviour b)
        {
            foreach (Coroutine co in routines)
            {
                if (co.owner == b)
                {
                    co.done = true;
                }
            }
        }

        /// <summary>OnDisable, OnDestroy, then detached; afterwards the object equals null.</summary>
        internal static void DestroyNow(Object o)
        {
            // A Transform passed to Destroy is dropped here without any message, while Unity logs
            // an error and keeps the component.
            if (o.destroyed || o is Transform)
            {
                return;
            }
            List<GameObject> tree = o is GameObject go ? Tree(go) : new List<GameObject>();
            List<Component> dying = new List<Component>();
            foreach (GameObject g in tree)
            {
                dying.AddRange(g.comps);
            }
            if (o is Component comp)
            {
                dying.Add(comp);
            }
            foreach (Component c in dying)
            {
                if (c is Behaviour b)
                {
                    Deactivate(b);
                    StopRoutines(b);
                }
            }
            foreach (Component c in dying)
            {
                if (c is Behaviour b && b.awoken)
                {
                    Call(b, OnDestroy);
                }
            }
            if (o is GameObject root && root.transform.parentT != null)
            {
                root.transform.parentT.children.Remove(root.transform);
                root.transform.parentT = null;
            }
            if (o is Component single)
            {
                single.go.comps.Remove(single);
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                objects.Remove(g);
            }
            foreach (Component c in dying)
            {
                c.destroyed = true;
                components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            co.Advance();
            return co;
        }

        // The lifecycle methods, found by name on the script's class and its bases (most derived first).
        const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, OnDisable = 4, OnDestroy = 5, OnApplicationPause = 6, OnApplicationQuit = 7;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "OnDisable", "OnDestroy", "OnApplicationPause", "OnApplicationQuit" };
        static readonly Dictionary<Type, MethodInfo[]> methods = new Dictionary<Type, MethodInfo[]>();

        static object Call(Behaviour b, int which, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue(type, out MethodInfo[] found))
            {
                found = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    int count = i == OnApplicationPause ? 1 : 0;
                    for (Type t = type; t != null && found[i] == null; t = t.BaseType)
                    {
                        found[i] = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                            m => m.Name == names[i] && m.GetParameters().Length == count);
                    }
                }
                methods[type] = found;
            }
            if (found[which] == null)
            {
                return null;
            }
            try
            {
                return found[which].Invoke(b, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        double time;

        /// <summary>Whether the current yield is over: never in the frame it was made.</summary>
        internal bool Ready()
        {
            if (frame >= EngineLoop.frameCount)
            {
                return false;
            }
            if (wait is Coroutine c)
            {
                return c.done;
            }
            if (wait is WaitForSeconds w)
            {
                return EngineLoop.now - time + 1e-5 >= w.seconds;
            }
            return true;
        }

        internal void Advance()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                done = true;
                Debug.LogException(ex);
                return;
            }
            wait = routine.Current;
            frame = EngineLoop.frameCount;
            time = EngineLoop.now;
            if (wait is IEnumerator nested)
            {
                wait = owner.StartCoroutine(nested);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        /// <summary>Scaled simulated seconds.</summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Reads file:// (and plain) paths at once.</summary>
    public class WWW
    {
        public readonly string text;
        public readonly bool isDone = true;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            // The file is read synchronously in the constructor and isDone is fixed at true,
            // whereas Unity's WWW loads asynchronously and sets isDone later; a missing file just
            // gives empty text here.
            text = File.Exists(path) ? File.ReadAllText(path) : "";
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)EngineLoop.now; }
        }

        public static float timeScale { get; set; } = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>During a frame it happens at the frame's end; between frames at once.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unity's synchronous LoadScene completes in the following frame rather than at the
            // end of the current one or at once.
            EngineLoop.LoadScene(sceneName);
        }
    }
}
