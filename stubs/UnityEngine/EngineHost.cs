// Stand-in for the game engine (not the engine itself): what its editor and player do for a host
// program: scenes registered in build order, frames, prefabs and assets, keys, GUI labels, the last
// address opened, the persistent data path. No rendering, physics or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<string> labels = new List<string>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<KeyCode> pressed = new List<KeyCode>();
        static int pendingScene = -1;
        static bool inFrame;
        internal static bool loading;
        internal static int frameCount;

        public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-data");
        public static string LastUrl { get; internal set; }
        public static IReadOnlyList<string> Labels { get { return labels; } }
        public static int LoadedScene { get; private set; } = -1;
        public static string LoadedSceneName { get { return LoadedScene < 0 ? null : scenes[LoadedScene].Key; } }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // An asset that lives outside every scene: no lifecycle calls, survives scene loads.
        public static GameObject MakePrefab(string name) { return new GameObject(name) { asset = true }; }

        public static void PressKey(KeyCode key) { pressed.Add(key); }

        // The same seed draws the same random numbers, run after run.
        public static void SeedRandom(int seed) { Random.rng = new System.Random(seed); }

        // Other stand-ins forget their state here too.
        internal static event Action Resetting;

        // Forgets every object, scene and setting, as a new run of the player would.
        public static void Reset()
        {
            foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            all.Clear(); pendingDestroy.Clear(); labels.Clear(); scenes.Clear(); pressed.Clear();
            pendingScene = LoadedScene = -1;
            LastUrl = null;
            Time.Reset();
            AudioListener.volume = 1f;
            Debug.isDebugBuild = true;
            Resetting?.Invoke();
        }

        public static void Start() { LoadScene(0); }

        // The player quits: every object of the scene, kept ones too, is destroyed.
        public static void Quit()
        {
            // No OnApplicationQuit is sent here; the engine sends it to scripts before quitting,
            // while this stub runs only OnDisable and OnDestroy, through DestroyNow.
            foreach (GameObject root in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
        }

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " is not in the build"); return; }
            if (inFrame) { pendingScene = index; return; }
            foreach (GameObject root in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(root);
            LoadedScene = index;
            loading = true;
            try { scenes[index].Value(); }
            finally { loading = false; }
            List<GameObject> active = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (Behaviour b in active.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                if (!b.awoken && b.go.activeInHierarchy) CallAwake(b);
            // Every Awake in the scene runs before any OnEnable here, whereas the engine calls
            // each script's OnEnable right after that script's own Awake.
            foreach (Behaviour b in active.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                if (b.isEnabled && !b.onEnableCalled && b.go.activeInHierarchy) CallOnEnable(b);
            FlushDestroys();
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else LoadScene(index);
        }

        // One frame: Start, Update, coroutines, OnGUI, then pending destroys and a pending scene load.
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.Advance(deltaTime);
            keysDown.Clear(); keysUp.Clear();
            foreach (KeyCode k in pressed) { keysDown.Add(k); keysUp.Add(k); }
            pressed.Clear();
            inFrame = true;
            try
            {
                List<MonoBehaviour> scripts = Running().ToList();
                foreach (MonoBehaviour mb in scripts)
                    if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
                foreach (MonoBehaviour mb in scripts) if (mb.started && Live(mb)) Call(mb, "Update");
                foreach (MonoBehaviour mb in scripts)
                    foreach (Coroutine c in mb.coroutines.ToList())
                        if (mb.go.activeInHierarchy && !mb.destroyed) Guard(mb, c.Tick);
                foreach (MonoBehaviour mb in scripts) mb.coroutines.RemoveAll(c => c.done);
                labels.Clear();
                // OnGUI runs once a frame, after the labels are cleared, unlike the engine, which
                // calls it at least twice a frame, for the layout and repaint events.
                foreach (MonoBehaviour mb in scripts) if (Live(mb)) Call(mb, "OnGUI");
            }
            finally { inFrame = false; }
            FlushDestroys();
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.isEnabled && b.go.activeInHierarchy; }

        static IEnumerable<MonoBehaviour> Running()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return all.Where(g => !g.destroyed && !g.transform.root.gameObject.asset).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Guard(Behaviour b, Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, b); }
            catch (Exception e) { Debug.LogException(e, b); }
        }

        static void Call(Behaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m != null && m.GetParameters().Length == 0) Guard(b, () => m.Invoke(b, null));
        }

        internal static void CallAwake(Behaviour b) { b.awoken = true; Call(b, "Awake"); }
        internal static void CallOnEnable(Behaviour b) { b.onEnableCalled = true; Call(b, "OnEnable"); }
        internal static void CallOnDisable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable");
        }

        // A component added or an object made during play is woken at once, as the engine does.
        internal static void Added(Component c)
        {
            if (c is Behaviour b && !loading && c.gameObject.activeInHierarchy)
            {
                CallAwake(b);
                if (b.isEnabled && !b.destroyed) CallOnEnable(b);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            if (nowActive)
            {
                foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToList())
                {
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                        if (!b.awoken) CallAwake(b);
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                        if (b.isEnabled && !b.onEnableCalled && g.activeInHierarchy) CallOnEnable(b);
                }
            }
            else
            {
                foreach (Behaviour b in go.Tree().SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                {
                    CallOnDisable(b);
                    if (b is MonoBehaviour mb) mb.coroutines.Clear();
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Tree().ToList();
                if (go.activeInHierarchy)
                    foreach (Behaviour b in tree.SelectMany(g => g.components.OfType<Behaviour>()).ToList()) CallOnDisable(b);
                foreach (Behaviour b in tree.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                    if (b.awoken) Call(b, "OnDestroy");
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    all.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    CallOnDisable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // Copies a hierarchy; references into the original hierarchy are pointed at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, map, pairs);
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!loading && copy.activeInHierarchy) { copy.active = false; copy.SetActive(true); }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParentRaw(copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                // Registering the copy in the map means two fields that share one object also
                // share one copy; the engine's serializer would give each field its own copy of a
                // plain serializable class.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Other references, such as delegates and instances of classes without Serializable,
            // are shared with the original, whereas the engine's serializer skips such fields when
            // it instantiates.
            return value;
        }
    }
}
