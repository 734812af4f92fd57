// Not an engine class: the stand-in's frame loop (the engine's player loop); the program's start and the tests run frames with RunFrames(n) / RunUntilIdle().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Nothing here runs by itself as the engine's player loop does: frames pass only when
    /// RunFrame, RunFrames or RunUntilIdle is called.
    /// </summary>
    public static class FrameLoop
    {
        /// <summary>Seconds of unscaled time each frame lasts.</summary>
        public static float Step = 1f / 30f;

        static string s_DataFolder;
        /// <summary>Folder of this run: persistentDataPath, temporaryCachePath and PlayerPrefs live under it.
        /// Defaults to $GAME_DATA_DIR, else run-data beside the program's files (its bin folder).</summary>
        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_DataFolder = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "run-data") : env);
                }
                return s_DataFolder;
            }
            set { s_DataFolder = Path.GetFullPath(value); PlayerPrefs.Unload(); }
        }

        /// <summary>Exceptions thrown by the program's methods run by the loop (logged, as the engine does, and kept here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called with the scene's name when Application.LoadLevel*/SceneManager.LoadScene takes effect.</summary>
        public static event Action<string> SceneLoaded;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, bool>> s_PendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        // ================= running frames =================

        /// <summary>Runs n frames; returns n.</summary>
        public static int RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
            return n;
        }

        /// <summary>Runs frames while anything is left to run (a Start not yet called, a coroutine, an Invoke,
        /// a pending Destroy or scene load), at most maxFrames; returns the number of frames run.</summary>
        public static int RunUntilIdle(int maxFrames = 100000)
        {
            int n = 0;
            while (n < maxFrames && HasWork()) { RunFrame(); n++; }
            return n;
        }

        // ================= the engine's assets (the run's host puts them) =================

        /// <summary>Puts an asset where the engine would hold it under a Resources path: Resources.Load(path) gives it back.
        /// A GameObject is kept as a prefab is, outside the scene (under an inactive holder: no Awake, not found by Find).</summary>
        public static void PutResource(string path, Object asset) { Resources.s_Assets[path] = AsAsset(asset); }

        /// <summary>Puts an asset into a bundle: bundle.Load(name) gives it back (a GameObject kept as PutResource keeps it).</summary>
        public static void PutAsset(AssetBundle bundle, string name, Object asset) { bundle.m_Assets[name] = AsAsset(asset); }

        static GameObject s_AssetHolder;
        static Object AsAsset(Object asset)
        {
            GameObject go = asset as GameObject;
            if (go == null) return asset;
            if (!s_AssetHolder)
            {
                // Unlike the engine, where a prefab sits outside every scene, a put GameObject is
                // parented under this inactive holder, so it never wakes, and because single scene
                // loads spare roots marked m_DontDestroyOnLoad, it outlives them.
                s_AssetHolder = new GameObject("(assets)");
                s_AssetHolder.SetActive(false);
                s_AssetHolder.m_DontDestroyOnLoad = true;
            }
            go.transform.parent = s_AssetHolder.transform;
            return asset;
        }

        /// <summary>Destroys every object and clears the clock, coroutines and Invokes (a fresh scene); the assets put
        /// under Resources paths are dropped with it.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllGameObjects())
                if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear();
            Resources.s_Assets.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_PendingLoads.Clear();
            Exceptions.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        static bool HasWork()
        {
            if (s_DestroyQueue.Count > 0 || s_PendingLoads.Count > 0) return true;
            foreach (InvokeEntry e in s_Invokes) if (e.Owner) return true;
            foreach (Coroutine c in s_Coroutines) if (!c.m_Done && c.m_Owner) return true;
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled) return true;
            return false;
        }

        public static void RunFrame()
        {
            // Every frame lasts exactly Step seconds, however long it really took, whereas the
            // engine measures real time and caps deltaTime by maximumDeltaTime. With Step 1/30 and
            // timeScale 0.5, deltaTime is 1/60 and time gains 1/60 per frame.
            Time.unscaledDeltaTime = Step;
            Time.unscaledTime += Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            // Triggers are stepped once per frame, just before Update, and this loop never calls
            // FixedUpdate, whereas the engine runs physics and FixedUpdate on a fixed timestep
            // that may tick several times, or not at all, in one frame.
            Physics.StepTriggers();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");

            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled) agent.Tick(Time.deltaTime);

            RunInvokes();
            RunCoroutines(false);

            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");

            RunCoroutines(true);
            RunDestroyQueue();
            RunPendingLoads();
        }

        // ================= objects =================

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static GameObject[] AllGameObjects()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            return s_Objects.ToArray();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllGameObjects())
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.m_Children) Subtree(t.gameObject, into);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.gameObject.activeInHierarchy) return;
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb && mb.enabled && !mb.m_EnableNotified && mb.gameObject.activeInHierarchy)
            {
                mb.m_EnableNotified = true;
                Call(mb, "OnEnable");
            }
        }

        // an object became active in the hierarchy: Awake/OnEnable on the behaviours now active
        internal static void Activate(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && c) Wake((MonoBehaviour)c);
            }
        }

        // an object became inactive: OnDisable, and its behaviours' coroutines stop
        internal static void Deactivate(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    StopCoroutines(mb, x => true);
                    if (mb.m_EnableNotified)
                    {
                        mb.m_EnableNotified = false;
                        Call(mb, "OnDisable");
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (enabled) Wake(mb);
            else if (mb.m_EnableNotified)
            {
                mb.m_EnableNotified = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroyQueue()
        {
            List<KeyValuePair<Object, float>> due = s_DestroyQueue.FindAll(e => e.Value <= Time.time);
            s_DestroyQueue.RemoveAll(e => e.Value <= Time.time);
            foreach (KeyValuePair<Object, float> e in due) DestroyNow(e.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Subtree(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour) Teardown((MonoBehaviour)c);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
                go.transform.SetParentRaw(null);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (comp is MonoBehaviour) Teardown((MonoBehaviour)comp);
                comp.gameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
                return;
            }
            // Any other asset is only marked destroyed, whereas the engine also releases the
            // native resource behind it.
            obj.m_Destroyed = true;
        }

        static void Teardown(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            StopCoroutines(mb, x => true);
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, mb));
            if (mb.m_EnableNotified)
            {
                mb.m_EnableNotified = false;
                Call(mb, "OnDisable");
            }
            if (mb.m_Awoken) Call(mb, "OnDestroy");
        }

        // ================= scenes =================

        internal static void QueueLoad(string sceneName, bool additive)
        {
            s_PendingLoads.Add(new KeyValuePair<string, bool>(sceneName, additive));
        }

        static void RunPendingLoads()
        {
            KeyValuePair<string, bool>[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (KeyValuePair<string, bool> load in loads)
            {
                if (!load.Value)
                {
                    // a single load replaces the scene: every root not kept by DontDestroyOnLoad goes
                    foreach (GameObject go in AllGameObjects())
                        if (go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
                }
                SceneManagement.SceneManager.SceneLoadedNow(load.Key, load.Value);
                if (SceneLoaded != null) SceneLoaded(load.Key);
            }
        }

        // ================= calling the program's methods =================

        // a method by name, private or public, declared on the class or a base below MonoBehaviour;
        // argCount 1 also accepts a method without parameters (as SendMessage does)
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { found = m; break; }
                    if (n == 0 && fallback == null) fallback = m;
                }
                if (found != null) break;
            }
            if (found == null && argCount == 1) found = fallback;
            s_Methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Run(mb, m, null);
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            Run(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }

        static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null && Live(mb)) StartCoroutine(mb, routine, m.Name);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
        }

        // a behaviour whose coroutines run: not destroyed, and its object active (or it has no object: made with new)
        static bool Live(MonoBehaviour mb)
        {
            if (!mb) return false;
            GameObject go = mb.gameObject;
            return ReferenceEquals(go, null) || go.activeInHierarchy;
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ================= Invoke =================

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!e.Owner) { s_Invokes.Remove(e); continue; }
                if (e.Time > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.Repeat < 0f) s_Invokes.Remove(e);
                else e.Time += Math.Max(e.Repeat, Step);
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                else Run(e.Owner, m, null);
            }
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (ReferenceEquals(c.m_Owner, owner) && which(c)) c.m_Done = true;
        }

        // runs the routine to its next yield and notes what it waits on
        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more)
            {
                c.m_Done = true;
                // a coroutine waiting on this one goes on at once
                foreach (Coroutine waiter in s_Coroutines.ToArray())
                    if (!waiter.m_Done && ReferenceEquals(waiter.m_Waiting, c) && waiter.m_Owner) Advance(waiter);
                return;
            }
            object y = c.m_Routine.Current;
            c.m_YieldFrame = Time.frameCount;
            c.m_Waiting = y;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) c.m_ResumeTime = Time.time + w.m_Seconds;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) c.m_Waiting = StartCoroutine(c.m_Owner, nested, null);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.m_Waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.m_ResumeTime && Time.frameCount > c.m_YieldFrame;
            if (y is Coroutine) return ((Coroutine)y).m_Done;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is WWW) return ((WWW)y).isDone;
            return Time.frameCount > c.m_YieldFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!Live(c.m_Owner)) { c.m_Done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
