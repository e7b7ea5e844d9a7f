// Stand-in for the Unity engine's player loop: frames, messages, coroutines, invokes, destroys,
// Instantiate and scene loading. Not part of Unity's API: the host and the other stand-ins
// (DOTween, DragonBones, Umeng) drive and hook into it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Runs once a frame after coroutines and invokes: tweens and armatures advance here.</summary>
        public static event Action Animate;
        /// <summary>Runs at a reset, so the other stand-ins drop what they hold.</summary>
        public static event Action Resetting;
        /// <summary>Where printed lines go (the host writes them to stdout).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Every line printed since the last reset, for tests.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>Seconds of real (unscaled) time since the start: one frame is 1/60 s.</summary>
        public static double RealTime;
        public static long Frame;
        public const float FrameTime = 1f / 60f;
        /// <summary>True while a scene builder runs: no message is sent.</summary>
        public static bool Building;
        public static string ResourcesPath = "Resources";
        public static SystemLanguage Language = SystemLanguage.ChineseSimplified;
        public static bool QuitRequested;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        private static readonly List<(Object obj, double at)> _destroys = new List<(Object, double)>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
        private static double _fixedAccumulator;
        internal static string ActiveScene = "";

        internal class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public double At;
            public float Rate;
            public long Frame = Engine.Frame;
        }

        /// <summary>Prints one line as "[seconds since start] text".</summary>
        public static void Print(string text)
        {
            string line = "[" + RealTime.ToString("0.00", CultureInfo.InvariantCulture) + "] " + text;
            Lines.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action builder) { _scenes[name] = builder; }

        // ---- the object tree ----
        internal static void AddRoot(GameObject go) { if (!Roots.Contains(go)) { Roots.Add(go); } }
        internal static void RemoveRoot(GameObject go) { Roots.Remove(go); }
        internal static void MoveRootLast(GameObject go) { if (Roots.Remove(go)) { Roots.Add(go); } }

        /// <summary>The object and its descendants, depth first, inactive ones too.</summary>
        public static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform._children.ToList())
            {
                foreach (GameObject g in Subtree(child.gameObject)) { yield return g; }
            }
        }
        /// <summary>The active objects named NAME, or whose path ends with (or, from "/", is) NAME, in Find's order.</summary>
        public static IEnumerable<GameObject> FindAll(string name)
        {
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) { continue; }
                string path = go.transform.Path();
                if (name.StartsWith("/") ? path == name : name.Contains("/") ? path.EndsWith("/" + name) : go.name == name) { yield return go; }
            }
        }
        /// <summary>Every live object, roots in order, depth first.</summary>
        public static List<GameObject> AllObjects() { return Roots.ToList().SelectMany(Subtree).ToList(); }

        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform r) { return r; }
            RectTransform rt = new RectTransform { localPosition = old.localPosition, localScale = old.localScale, localEulerAngles = old.localEulerAngles };
            rt.gameObject = go;
            rt._parent = old._parent;
            rt._children.AddRange(old._children);
            foreach (Transform c in rt._children) { c._parent = rt; }
            if (old._parent != null) { old._parent._children[old._parent._children.IndexOf(old)] = rt; }
            go._components[0] = rt;
            return rt;
        }

        // ---- messages ----
        private static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Objects that became active: Awake (first time) for all, then OnEnable.</summary>
        internal static void Wake(List<GameObject> objects)
        {
            if (Building) { return; }
            Wake(objects.SelectMany(g => g._components).ToList());
        }
        internal static void Wake(List<Component> components)
        {
            if (Building) { return; }
            foreach (Component c in components)
            {
                if (c._awoken || c._destroyed || !c.gameObject.activeInHierarchy) { continue; }
                c._awoken = true;
                c.gameObject._awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour m) { m.Send("Awake"); }
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour m && m.isActiveAndEnabled) { m.Send("OnEnable"); }
            }
        }
        /// <summary>Objects that were active and no longer are: OnDisable, and their coroutines stop.</summary>
        internal static void Sleep(List<GameObject> objects)
        {
            foreach (MonoBehaviour m in Behaviours(objects))
            {
                if (m._awoken && m.enabled && !m._destroyed) { m.Send("OnDisable"); }
                m.StopAllCoroutines();
            }
        }
        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Behaviours(AllObjects()))
            {
                if (m.isActiveAndEnabled && m._started) { m.Send(message); }
            }
        }
        /// <summary>Sends a message to every behaviour of one active object.</summary>
        internal static void SendTo(GameObject go, string message, params object[] args)
        {
            if (!go || !go.activeInHierarchy) { return; }
            foreach (MonoBehaviour m in go._components.OfType<MonoBehaviour>().ToList())
            {
                if (m.isActiveAndEnabled) { m.Send(message, args); }
            }
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) { return; }
            _destroys.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) { return; }
            // Destroying a Transform does nothing in this stub, whereas Unity logs an error for
            // it.
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go).ToList();
                foreach (MonoBehaviour m in Behaviours(all))
                {
                    if (m.isActiveAndEnabled && m._awoken) { m.Send("OnDisable"); }
                }
                foreach (MonoBehaviour m in Behaviours(all))
                {
                    if (m._awoken) { m.Send("OnDestroy"); }
                }
                foreach (GameObject g in all)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components) { c._destroyed = true; }
                }
                Transform t = go.transform;
                if (t._parent != null) { t._parent._children.Remove(t); } else { Roots.Remove(go); }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.isActiveAndEnabled && m._awoken) { m.Send("OnDisable"); }
                    if (m._awoken) { m.Send("OnDestroy"); }
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj._destroyed = true;
            }
        }

        /// <summary>Destroys what is due; run again after a load, so what destroys itself in Awake never starts.</summary>
        private static void RunDestroys()
        {
            foreach ((Object obj, double at) d in _destroys.ToList())
            {
                if (d.at <= Time.time + 1e-6) { _destroys.Remove(d); DestroyNow(d.obj); }
            }
        }

        // ---- coroutines and invokes ----
        internal static void Advance(Coroutine c)
        {
            if (c.Done) { return; }
            if (!c.Owner || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; return; }
            bool more;
            try { more = c.Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.Done = true; return; }
            if (!more) { c.Done = true; return; }
            object current = c.Routine.Current;
            if (current is WaitForSeconds w) { w.Until = Time.time + w.Seconds; }
            if (current is IEnumerator nested) { current = c.Owner.StartCoroutine(nested); }
            c.Waiting = current;
            c.YieldFrame = Frame;
        }
        private static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForSeconds w: return Time.time >= w.Until - 1e-6;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.Done;
                default: return c.YieldFrame < Frame;
            }
        }
        private static void RunCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!c.Done && (!c.Owner || !c.Owner.gameObject.activeInHierarchy)) { c.Done = true; }
                if (!c.Done && Ready(c)) { Advance(c); }
            }
            Coroutines.RemoveAll(c => c.Done);
        }
        private static void RunInvokes()
        {
            foreach (PendingInvoke i in Invokes.ToList())
            {
                if (!i.Owner) { Invokes.Remove(i); continue; }
                if (i.Frame >= Frame || Time.time < i.At - 1e-6) { continue; }
                if (i.Rate < 0) { Invokes.Remove(i); } else { i.At += Math.Max(i.Rate, FrameTime); }
                i.Owner.Send(i.Method);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            List<GameObject> originals = Subtree(source).ToList();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool building = Building;
            Building = true;
            foreach (GameObject o in originals)
            {
                GameObject g = new GameObject(o.name) { tag = o.tag, layer = o.layer };
                g._activeSelf = o._activeSelf;
                if (o.transform is RectTransform) { MakeRect(g); }
                map[o] = g;
                map[o.transform] = g.transform;
                if (o != source)
                {
                    Roots.Remove(g);
                    Transform parent = (Transform)map[o.transform._parent];
                    g.transform._parent = parent;
                    parent._children.Add(g.transform);
                }
                foreach (Component c in o._components.Skip(1))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = g;
                    g._components.Add(copy);
                    map[c] = copy;
                }
            }
            Building = building;
            foreach (GameObject o in originals)
            {
                foreach (Component c in o._components) { CopyFields(c, (Component)map[c], map); }
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            foreach (Component c in map.Values.OfType<Component>()) { c.AfterClone(); }
            if (root.activeInHierarchy) { Wake(Subtree(root).Where(g => g.activeInHierarchy).ToList()); }
            return map[original];
        }
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) { continue; }
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) { continue; }
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) { continue; }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { return map.TryGetValue(o, out Object m) ? m : o; }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { copy.SetValue(Remap(a.GetValue(i), map), i); }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) { copy.Add(Remap(item, map)); }
                return copy;
            }
            // Any other reference value, such as an instance of a plain serializable class, is
            // shared by the original and the clone here. Unity's Instantiate gives the clone its
            // own copy.
            return value;
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            if (!_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation { SceneName = name, allowSceneActivation = true };
            if (!async) { _loads.Clear(); }
            _loads.Add(op);
            return op;
        }
        /// <summary>Replaces every root not kept by DontDestroyOnLoad with the scene's builder's objects.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject root in Roots.ToList()) { if (!root._kept) { DestroyNow(root); } }
            ActiveScene = name;
            Print("Scene: " + name);
            List<GameObject> old = Roots.ToList();
            Building = true;
            try { _scenes[name](); }
            finally { Building = false; }
            List<GameObject> built = Roots.Except(old).SelectMany(Subtree).Where(g => g.activeInHierarchy).ToList();
            Wake(built);
        }
        private static void RunLoads()
        {
            AsyncOperation op = _loads.FirstOrDefault(l => l.allowSceneActivation);
            if (op == null) { return; }
            _loads.Remove(op);
            LoadNow(op.SceneName);
            op.isDone = true;
        }

        // ---- the frame ----
        /// <summary>Runs one frame of 1/60 s of real time.</summary>
        public static void Step()
        {
            Frame++;
            // Every frame advances exactly 1/60 s in this stub, while in Unity the frame time
            // varies from frame to frame.
            RealTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Input.MouseMessages();
            foreach (MonoBehaviour m in Behaviours(AllObjects()))
            {
                if (m.isActiveAndEnabled && m._awoken && !m._started)
                {
                    m._started = true;
                    m.Send("Start");
                }
            }
            // Step sends no LateUpdate, whereas Unity calls LateUpdate on enabled behaviours after
            // Update every frame.
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            try { Animate?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            UI.Graphic.RebuildDirty();
            Renderer.CheckVisibility();
            RunDestroys();
            RunLoads();
            RunDestroys();
        }
        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) { Step(); }
        }

        /// <summary>Destroys everything and starts the clock again (for a new host start in the same process).</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToList()) { DestroyNow(root); }
            Roots.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            _destroys.Clear();
            _loads.Clear();
            Resetting?.Invoke();
            RealTime = 0;
            Frame = 0;
            _fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            Lines.Clear();
            QuitRequested = false;
            ActiveScene = "";
        }
    }
}
