// Unity engine stand-in: the host's side. Engine is not Unity API: it is what the start program and the
// tests use in Unity's place (register scenes, load one, run frames, pass input). Each frame is a fixed
// step of 0.02 s with one FixedUpdate, as DESIGN.md sets out. Also here: the Unity statics that the
// frame loop owns (Application, Time, Input, Screen, Debug, Resources with the plain prefab files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine keeps the whole object world in static lists and drives it. Scenes registered by name
    /// are built by LoadScene, which first drops every root not marked keepOnLoad. Each Frame
    /// advances Time.frame and then, in order, runs pending Start calls, FixedUpdate, physics and
    /// fixed-phase coroutines, Update and its coroutines, due Invoke calls, LateUpdate and
    /// end-of-frame coroutines, then due Destroy calls and last any scene the game requested.
    /// Prefab files and scene descriptions are parsed by BuildAsset into an asset object, whose
    /// empty serialized references Wire fills with children named like the field; Clone copies that
    /// asset, points references inside it at the copy and wakes the copy up.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static bool buildingAsset;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string pendingScene;

        // Where Debug.Log and errors go (nothing by default); the errors are also kept for the tests.
        public static Action<string> Log;
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string PersistentDataPath
        {
            get { return Application.dataFolder; }
            set { Directory.CreateDirectory(value); Application.dataFolder = value; PlayerPrefs.Reload(); }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Drops every object and the frame state, as a fresh start of the program would.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            prefabs.Clear();
            Errors.Clear();
            pendingScene = null;
            QuitRequested = false;
            Time.frame = 0;
            Random.Seed(0);
            Input.Clear();
            Application.loadedLevelName = "";
            PlayerPrefs.Reload();
        }

        public static IEnumerable<GameObject> Roots() { return LiveObjects().Where(g => g.transform.parent == null).ToList(); }

        // Loads a scene at once (the host's first load); the game's own loads wait for the end of the frame.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in Roots()) if (!go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            if (scenes.TryGetValue(name, out Action build)) build();
            else Report(new InvalidOperationException("no scene named " + name), null, "LoadLevel");
        }

        internal static void RequestScene(string name) { pendingScene = name; }
        internal static void RequestQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken) mb.Call("OnApplicationQuit");
            QuitRequested = true;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

        public static void Frame()
        {
            Time.frame++;
            Input.BeginFrame();
            RunStarts();
            Send("FixedUpdate");
            Physics.Simulate();
            Resume("fixed");
            RunStarts();
            Send("Update");
            Resume("update");
            RunInvokes();
            Send("LateUpdate");
            Resume("end");
            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
                if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
            if (pendingScene != null) { string name = pendingScene; pendingScene = null; LoadScene(name); }
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.enabled && Live(mb)) { mb.started = true; mb.Call("Start"); }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabled && Live(mb) && mb.HasMessage(message)) mb.Call(message);
        }

        static void Resume(string phase)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Live(mb)) continue;
                foreach (Coroutine co in mb.coroutines.ToArray()) if (co.Ready(phase)) co.Step();
                mb.coroutines.RemoveAll(c => c.finished);
            }
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                foreach (KeyValuePair<float, string> inv in mb.invokes.OrderBy(i => i.Key).ToArray())
                    if (inv.Key <= Time.time && Live(mb) && mb.invokes.Remove(inv)) mb.Call(inv.Value);
        }

        internal static void Report(Exception e, Object where, string message)
        {
            string text = "Exception in " + (where == null ? "" : where.GetType().Name + ".") + message + ": " + e;
            Errors.Add(text);
            Log?.Invoke(text);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        internal static IEnumerable<Component> LiveComponents() { return LiveObjects().SelectMany(g => g.components.Where(c => !c.destroyed)).ToArray(); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            mb.Call("Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.Call("OnEnable");
        }

        // Awake / OnEnable for what became active, OnDisable for what went inactive (its coroutines and invokes stop).
        internal static void ActivationChanged(List<GameObject> before, List<GameObject> after, GameObject root)
        {
            if (root.isAsset) return;
            foreach (GameObject go in before.Except(after))
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.awoken && mb.enabled) mb.Call("OnDisable");
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                }
            foreach (GameObject go in after.Except(before))
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !go.activeInHierarchy) continue;
                    if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
                    if (mb.enabled && go.activeInHierarchy) mb.Call("OnEnable");
                }
        }

        internal static void ScheduleDestroy(Object obj, float when) { pendingDestroy.Add(new KeyValuePair<Object, float>(obj, when)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go == null && comp == null) { obj.destroyed = true; return; }
            // Destroying a Transform is skipped silently here, whereas Unity refuses it and logs
            // an error.
            if (comp is Transform) return;
            List<GameObject> gos = go != null ? go.Subtree() : new List<GameObject>();
            List<Component> comps = go != null ? gos.SelectMany(g => g.components).ToList() : new List<Component> { comp };
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("OnDisable");
            foreach (MonoBehaviour mb in comps.OfType<MonoBehaviour>())
            {
                if (mb.awoken) mb.Call("OnDestroy");
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                behaviours.Remove(mb);
            }
            foreach (Component c in comps) c.destroyed = true;
            if (comp != null) { comp.gameObject.components.Remove(comp); return; }
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in gos) { g.destroyed = true; objects.Remove(g); }
        }

        // Instantiate: copies the object with its children and components, pointing references inside the copy
        // at the copy, as Unity does; then the copy wakes up.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name;
                return copy;
            }
            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dstRoot = null;
            foreach (GameObject src in srcRoot.Subtree())
            {
                GameObject dst = new GameObject(src == srcRoot ? src.name + "(Clone)" : src.name, false);
                dst.layer = src.layer;
                dst.tag = src.tag;
                if (!src.activeSelf) dst.SetActive(false);
                map[src] = dst;
                map[src.transform] = dst.transform;
                if (src == srcRoot) dstRoot = dst;
                else dst.transform.SetParent((Transform)map[src.transform.parentTransform], false);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
                foreach (Component c in src.components.Skip(1))
                {
                    Component copy = dst.AttachNew(c.GetType());
                    map[c] = copy;
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
            }
            foreach (KeyValuePair<Component, Component> p in pairs) { CopyFields(p.Key, p.Value, map); p.Value.AfterClone(); }
            dstRoot.transform.position = position ?? srcRoot.transform.position;
            dstRoot.transform.rotation = rotation ?? srcRoot.transform.rotation;
            foreach (KeyValuePair<Component, Component> p in pairs) if (p.Value is MonoBehaviour mb) behaviours.Add(mb);
            ActivationChanged(new List<GameObject>(), dstRoot.Subtree().FindAll(g => g.activeInHierarchy), dstRoot);
            return map[original];
        }

        // Unity copies a script's serialized fields (public or [SerializeField]); the stand-in's own
        // components are copied whole.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (!engineType && !(f.IsPublic && !f.IsNotSerialized) && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().IsGenericType)
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // A plain prefab file: the first line lists the root's components, each other line
        // "child/path: Component, Component" a child the code finds by name, or "[child/path/]Component.field = value"
        // (also "layer = Name", "active = false") for what the editor held: numbers, words, layer masks as layer
        // names, vectors as "x, y, z", references as child paths, arrays and lists as comma lists (";" between vectors
        // and rects); "null" keeps a reference empty.
        internal static GameObject LoadPrefab(string path, string file)
        {
            if (prefabs.TryGetValue(path, out GameObject cached)) return cached;
            return prefabs[path] = BuildAsset(Path.GetFileName(path), File.ReadAllLines(file));
        }

        // A scene's root object, described as a prefab file is: the start program builds its scenes with it.
        public static GameObject CreateSceneObject(string name, params string[] lines)
        {
            GameObject go = (GameObject)Clone(BuildAsset(name, lines), null, null);
            go.name = name;
            return go;
        }

        static GameObject BuildAsset(string name, string[] allLines)
        {
            buildingAsset = true;
            try
            {
                string[] lines = allLines.Where(l => l.Trim().Length > 0).ToArray();
                GameObject root = new GameObject(name);
                List<string> assignments = new List<string>();
                HashSet<(Component, string)> keptNull = new HashSet<(Component, string)>();
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Contains(" = ")) { assignments.Add(lines[i]); continue; }
                    string[] parts = i == 0 ? new[] { "", lines[0] } : lines[i].Split(new[] { ':' }, 2);
                    GameObject go = Child(root, parts[0].Trim());
                    if (parts.Length > 1)
                        foreach (string typeName in parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                            if (go.GetComponent(FindType(typeName)) == null) go.AddComponent(FindType(typeName));
                }
                foreach (string line in assignments) Assign(root, line, keptNull);
                Wire(root, keptNull);
                return root;
            }
            finally { buildingAsset = false; }
        }

        // The object at a path below root, made where missing ("." is root itself, ".." its parent).
        static GameObject Child(GameObject root, string path)
        {
            GameObject go = root;
            if (path.Length > 0)
                foreach (string step in path.Split('/').Where(s => s != "."))
                {
                    if (step == "..") { go = go.transform.parent.gameObject; continue; }
                    Transform next = go.transform.Find(step);
                    if (next == null) { next = new GameObject(step).transform; next.SetParent(go.transform, false); }
                    go = next.gameObject;
                }
            return go;
        }

        static void Assign(GameObject root, string line, HashSet<(Component, string)> keptNull)
        {
            int eq = line.IndexOf(" = ");
            string target = line.Substring(0, eq).Trim(), value = line.Substring(eq + 3).Trim();
            int slash = target.LastIndexOf('/');
            GameObject go = Child(root, slash < 0 ? "" : target.Substring(0, slash));
            target = target.Substring(slash + 1);
            if (target == "layer") { go.layer = LayerMask.NameToLayer(value); return; }
            if (target == "active") { go.SetActive(bool.Parse(value)); return; }
            if (target == "tag") { go.tag = value; return; }
            string[] member = target.Split('.');
            Component c = go.GetComponent(FindType(member[0])) ?? go.AddComponent(FindType(member[0]));
            FieldInfo f = c.GetType().GetField(member[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (value == "null") keptNull.Add((c, member[1]));
            if (f != null) { f.SetValue(c, value == "null" ? null : Parse(go, f.FieldType, value)); return; }
            PropertyInfo p = c.GetType().GetProperty(member[1]);
            p.SetValue(c, Parse(go, p.PropertyType, value));
        }

        static object Parse(GameObject owner, Type type, string value)
        {
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || isList)
            {
                Type element = isList ? type.GetGenericArguments()[0] : type.GetElementType();
                char separator = element == typeof(Vector2) || element == typeof(Vector3) || element == typeof(Rect) ? ';' : ',';
                string[] items = value.Split(separator).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Parse(owner, element, items[i]), i);
                return isList ? Activator.CreateInstance(type, array) : array;
            }
            if (type == typeof(LayerMask)) return (LayerMask)value.Split(',').Aggregate(0, (m, n) => m | 1 << LayerMask.NameToLayer(n.Trim()));
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Rect))
            {
                float[] v = value.Split(',').Select(n => float.Parse(n, inv)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                return new Rect(v[0], v[1], v[2], v[3]);
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject target = Child(owner, value);
                if (type == typeof(GameObject)) return target;
                return target.GetComponent(type) ?? target.AddComponent(type);
            }
            return Convert.ChangeType(value, type, inv);
        }

        // A component class by name: the game's scripts (Unity's Assembly-CSharp) or the engine's own.
        internal static Type FindType(string name)
        {
            foreach (Assembly asm in new[] { Assembly.Load("Assembly-CSharp"), typeof(Object).Assembly })
            {
                Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            throw new InvalidOperationException("no component type " + name);
        }

        // As the editor's references would: each null field of a Unity object type points at the child named
        // like the field, a blank child carrying the field's type where the file lists none.
        static void Wire(GameObject root, HashSet<(Component, string)> keptNull)
        {
            Queue<GameObject> queue = new Queue<GameObject>(root.Subtree());
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            bool serialized = (f.IsPublic && !f.IsNotSerialized && f.GetCustomAttribute<HideInInspector>() == null)
                                || f.GetCustomAttribute<SerializeField>() != null;
                            if (!serialized || !typeof(Object).IsAssignableFrom(f.FieldType) || (Object)f.GetValue(mb) || keptNull.Contains((mb, f.Name))) continue;
                            f.SetValue(mb, Reference(go, f.Name, f.FieldType, queue));
                        }
            }
        }

        static Object Reference(GameObject owner, string name, Type type, Queue<GameObject> queue)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                return type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                    ? null : (Object)Activator.CreateInstance(type, true);
            Transform child = owner.Subtree().Skip(1).Select(g => g.transform).FirstOrDefault(c => c.name == name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(owner.transform, false);
                queue.Enqueue(child.gameObject);
            }
            if (type == typeof(GameObject)) return child.gameObject;
            if (type == typeof(Transform)) return child;
            Component c = child.GetComponent(type);
            if (c == null && !type.IsAbstract) { c = child.gameObject.AddComponent(type); queue.Enqueue(child.gameObject); }
            return c;
        }
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        /// <summary>
        /// persistentDataPath is a folder under the system temp directory here, not Unity's
        /// per-platform application data folder; Engine.PersistentDataPath can move it.
        /// </summary>
        internal static string dataFolder = Path.Combine(Path.GetTempPath(), "robot-game");
        public static string persistentDataPath { get { return dataFolder; } }
        /// <summary>
        /// The platform always reads as Android here, whatever the host runs on, so any code that
        /// branches on the platform takes its Android path.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate;

        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestScene(name);
            // The scene is built at the end of the current Frame through the same pending request
            // as LoadLevel, whereas Unity's asynchronous load may take several frames.
            return new AsyncOperation { doneFrame = Time.frameCount + 1 };
        }

        public static void Quit() { Engine.RequestQuit(); }
    }

    public static class Time
    {
        internal static int frame;
        /// <summary>
        /// deltaTime is a fixed 0.02 s on every frame here; in Unity it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return frame * Engine.FrameTime; } }
        /// <summary>
        /// realtimeSinceStartup follows game time here, not wall-clock time as in Unity, so it
        /// advances only as frames run, 0.02 s per frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get { return frame; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 960 by 640 here, unlike Unity, which reports the actual
        /// window or display size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Engine.Log?.Invoke(message?.ToString()); }
        /// <summary>
        /// Warnings and errors go to the same Log sink as plain messages, without Unity's log type,
        /// and they are not added to Engine.Errors.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Resources
    {
        // A TextAsset from Resources/<path>.txt or a prefab from Resources/<path>.prefab in the build output.
        public static Object Load(string path)
        {
            string file = Path.Combine(Engine.ResourcesPath, path);
            if (File.Exists(file + ".txt"))
                return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
            if (File.Exists(file + ".prefab")) return Engine.LoadPrefab(path, file + ".prefab");
            return null;
        }

        /// <summary>
        /// UnloadAsset does nothing here, while Unity frees the asset's memory; UnloadUnusedAssets
        /// likewise does no unloading and only returns a new AsyncOperation.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
