// Stand-in for the Unity engine (not Unity itself): the player loop. The host registers scene
// builders, loads the first scene and runs frames; scripts get their messages as the engine sends
// them, and an exception thrown by one is logged while the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public object wait;
            public long frameSet;
            public float until;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<KeyCode> keys = new List<KeyCode>();
        static MethodInfo[] afterLoad = new MethodInfo[0];
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool building;
        static long frame;

        // Scaled time counts from the current scene's load; every coroutine ends with its scene.
        internal static float realTime, levelTime;
        internal static string sceneName = "";

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>
        /// Starts the program: clears what an earlier start left, runs the BeforeSceneLoad methods
        /// of the scripts, builds the first scene (Awake, OnEnable) and runs the AfterSceneLoad ones.
        /// </summary>
        public static void Start(string firstScene, Assembly scripts)
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            routines.Clear(); behaviours.Clear(); doomed.Clear(); touching.Clear(); keys.Clear();
            pendingScene = null; pendingOp = null; QuitRequested = false;
            realTime = levelTime = 0; frame = 0;
            Time.timeScale = 1;
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Reload();
            var marked = scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>())).Where(p => p.a != null).ToList();
            foreach (var p in marked.Where(p => p.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) Call(() => p.m.Invoke(null, null));
            afterLoad = marked.Where(p => p.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad).Select(p => p.m).ToArray();
            LoadNow(firstScene, new AsyncOperation());
        }

        /// <summary>Marks a built object as a prefab: it is no part of the scene and never gets messages.</summary>
        public static GameObject Prefab(GameObject go)
        {
            RemoveRoot(go);
            go.asset = true;
            foreach (MonoBehaviour mb in Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>())) behaviours.Remove(mb);
            return go;
        }

        /// <summary>Holds a key down for the next frame.</summary>
        public static void HoldKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static bool KeyHeld(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>One frame of the given real seconds.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            realTime += seconds;
            levelTime += seconds * Time.timeScale;
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.started && Live(mb)) Send(mb, "Update");
            }
            RunRoutines();
            Layout();
            Triggers();
            foreach (Camera cam in Live<Camera>())
            {
                foreach (MonoBehaviour mb in cam.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, "OnPreCull");
            }
            keys.Clear();
            DestroyDoomed();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene, pendingOp);
            }
        }

        /// <summary>Ends the program as the player does: every script gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList()) Send(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Sends a message by name to one script, as the engine does (private methods too).</summary>
        public static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                }
                messages[key] = m;
            }
            if (m == null) return false;
            Call(() => m.Invoke(mb, args));
            return true;
        }

        /// <summary>Runs host or script code; an exception is logged as the engine logs it.</summary>
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string trace = string.Join("\n", (e.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_")));
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + trace.TrimEnd());
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.asset && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
            }
        }

        static bool Live(Behaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<T> Live<T>() where T : Behaviour
        {
            return roots.ToList().SelectMany(Tree).SelectMany(g => g.components.OfType<T>()).Where(Live).ToList();
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where the object's state has changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.asset && go.transform.parent == null) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                bool on = Live(mb);
                if (on && !mb.enableSent)
                {
                    mb.enableSent = true;
                    Send(mb, "OnEnable");
                }
                else if (!on && mb.enableSent)
                {
                    mb.enableSent = false;
                    Send(mb, "OnDisable");
                    if (!go.activeInHierarchy) routines.RemoveAll(r => r.owner == mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> due = behaviours.Where(mb => !mb.started && mb.awoken && Live(mb)).ToList();
                if (due.Count == 0) return;
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Match named = Regex.Match(body.GetType().Name, "<(.+)>");
            Routine r = new Routine { owner = owner, body = body, name = named.Success ? named.Groups[1].Value : "" };
            routines.Add(r);
            Step(r);
            // The returned Coroutine is not linked to the routine, so a coroutine that yields it
            // resumes on the next frame instead of waiting for this routine to end, unlike Unity.
            return new Coroutine();
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Call(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frameSet = frame;
            if (r.wait is WaitForSeconds ws) r.until = levelTime + ws.seconds;
            if (r.wait is WaitForSecondsRealtime wr) r.until = realTime + wr.seconds;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.gameObject.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                bool ready;
                if (r.wait is WaitForSeconds) ready = levelTime >= r.until;
                else if (r.wait is WaitForSecondsRealtime) ready = realTime >= r.until;
                else if (r.wait is AsyncOperation op) ready = op.isDone;
                else ready = r.frameSet < frame;
                if (ready) Step(r);
            }
        }

        /// <summary>Places the children of each grid in rows from its top-left corner, each at its cell's centre.</summary>
        static void Layout()
        {
            // Unlike Unity's GridLayoutGroup, this ignores the constraint setting, spacing,
            // padding and alignment: constraintCount is always taken as the column count, even for
            // Flexible or FixedRowCount.
            foreach (UI.GridLayoutGroup grid in Live<UI.GridLayoutGroup>())
            {
                RectTransform rt = grid.transform as RectTransform;
                Vector2 size = rt != null ? rt.sizeDelta : new Vector2(0, 0);
                Vector3 p = grid.transform.position;
                int columns = Math.Max(1, grid.constraintCount);
                int i = 0;
                foreach (Transform child in grid.transform.children.Where(c => c.gameObject.activeSelf).ToList())
                {
                    int col = i % columns, row = i / columns;
                    child.position = new Vector3(p.x - size.x / 2 + grid.cellSize.x * (col + 0.5f),
                        p.y + size.y / 2 - grid.cellSize.y * (row + 0.5f), p.z);
                    i++;
                }
            }
        }

        /// <summary>
        /// Unity also applies the collider's offset and the object's rotation and scale; this box
        /// test uses only the position and size.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
        }

        /// <summary>
        /// Any two live boxes that overlap get trigger messages here, while Unity requires an
        /// isTrigger collider and a Rigidbody2D in the pair.
        /// </summary>
        static void Triggers()
        {
            List<BoxCollider2D> live = Live<BoxCollider2D>().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (Overlap(live[i], live[j])) now.Add((live[i], live[j]));
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit2D");
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, pair.b);
            foreach (MonoBehaviour mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, pair.a);
        }

        internal static void Destroy(Object obj)
        {
            // Only GameObjects are queued here; destroying a component does nothing in this stub,
            // while Unity removes that component.
            if (obj is GameObject go && !go.destroyed && !doomed.Contains(go)) doomed.Add(go);
        }

        static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                GameObject go = doomed[0];
                doomed.RemoveAt(0);
                if (!go.destroyed) DestroyNow(go);
            }
        }

        static void DestroyNow(GameObject go)
        {
            List<GameObject> tree = Tree(go).ToList();
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.enableSent)
                    {
                        mb.enableSent = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
                routines.RemoveAll(r => r.owner.gameObject == g);
            }
            go.transform.DetachRaw();
            RemoveRoot(go);
        }

        internal static AsyncOperation LoadAsync(string scene)
        {
            pendingScene = scene;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        static void LoadNow(string scene, AsyncOperation op)
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            touching.Clear();
            levelTime = 0;
            sceneName = scene;
            building = true;
            try
            {
                builders[scene]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in roots.ToList()) Refresh(go);
            foreach (MethodInfo m in afterLoad) Call(() => m.Invoke(null, null));
            afterLoad = new MethodInfo[0];
            op.isDone = true;
        }

        /// <summary>
        /// Instantiate: copies the object with its children and components. Fields that point
        /// inside the copied tree point to the copies; others keep their value. Scripts' fields are
        /// copied as the engine serializes them: public or [SerializeField], not static or readonly.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyTree(original, map, pairs);
            foreach (var p in pairs) CopyFields(p.from, p.to, map);
            foreach (GameObject g in Tree(copy))
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) behaviours.Add(mb);
            }
            if (parent != null) copy.transform.AttachRaw(parent);
            else AddRoot(copy);
            Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            // Unity names a copy after the original with "(Clone)" added; this stub keeps the name
            // unchanged.
            GameObject to = new GameObject(from.transform is RectTransform, from.name);
            to.active = from.active;
            to.transform.localPosition = from.transform.localPosition;
            if (from.transform is RectTransform r) ((RectTransform)to.transform).sizeDelta = r.sizeDelta;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                Component d = (Component)Activator.CreateInstance(c.GetType());
                d.gameObject = to;
                to.components.Add(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in from.transform.children)
            {
                CopyTree(child.gameObject, map, pairs).transform.AttachRaw(to.transform);
            }
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(EngineHost).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine || f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField));
                    if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Arrays of other types and lists are returned as they are, so the copy shares them
            // with the original; Unity's Instantiate gives the copy its own serialized
            // collections.
            return value;
        }
    }
}
