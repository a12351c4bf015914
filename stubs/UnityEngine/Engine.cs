// Engine stand-in: the frame loop, scene loading, Instantiate/Destroy and the host's handle on them.
// The host (example/ and tests/) registers scene builders, loads scenes and plays frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real seconds of one frame: the host plays 50 frames a second.</summary>
        public const float FrameTime = 0.02f;
        /// <summary>What the engine passes on to the host: loads, opened URLs, ads and quit.</summary>
        public static Action<string> Notify = delegate { };
        /// <summary>Exceptions thrown by scripts, logged and passed over as the engine does.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>How many scenes have been loaded, so the host can tell that a frame loaded one.</summary>
        public static int Loads { get; private set; }

        internal class Routine { public IEnumerator body; public bool done; public float until; public WWW www; public Routine inner; public int frame; }
        internal class Pending { public string method; public float due; }
        class Timed { public Object target; public float due; }

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Timed> destroys = new List<Timed>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static object pendingLoad;
        static bool building;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            sceneNames[buildIndex] = name;
            sceneBuilders[buildIndex] = build;
        }

        /// <summary>Every live object of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return all.ToList(); } }

        /// <summary>Takes an object tree out of the scene, as a prefab asset that Instantiate clones.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in Tree(go.transform)) { t.gameObject.asset = true; all.Remove(t.gameObject); }
            return go;
        }

        /// <summary>Destroys everything, persistent objects too, and forgets the scenes: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToList()) if (go.transform.parent == null) DestroyNow(go);
            all.Clear(); destroys.Clear(); sceneNames.Clear(); sceneBuilders.Clear(); Errors.Clear();
            pendingLoad = null; QuitRequested = false; fixedAccumulator = 0;
            Time.Reset(); Input.Reset(); Physics.Reset(); GUILayout.labels.Clear(); AudioListener.pause = false;
            EventSystem.current.SetSelectedGameObject(null);
            Application.loadedLevel = -1; Application.loadedLevelName = null;
            RenderSettings.skybox = null;
        }

        public static void Load(int buildIndex) { DoLoad(buildIndex); }
        public static void Load(string name) { DoLoad(IndexOf(name)); }
        internal static void RequestLoad(object scene) { pendingLoad = scene; }
        public static int IndexOf(string name)
        {
            foreach (var kv in sceneNames) if (kv.Value == name) return kv.Key;
            // Unknown names throw ArgumentException here, as unknown indices do in DoLoad, so a
            // load asked for through RequestLoad with a bad scene throws out of Frame; Unity only
            // logs this message and keeps the current scene.
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        static void DoLoad(int index)
        {
            if (!sceneBuilders.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build settings");
            foreach (GameObject go in all.ToList()) if (go.transform.parent == null && !go.keep && !go.destroyed) DestroyNow(go);
            destroys.RemoveAll(d => !d.target);
            EventSystem.current.SetSelectedGameObject(null);
            Loads++;
            Application.loadedLevel = index;
            Application.loadedLevelName = sceneNames[index];
            Notify("load " + index + " " + sceneNames[index]);
            building = true;
            try { sceneBuilders[index](); }
            finally { building = false; }
            foreach (GameObject go in all.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Wake(c, false);
        }

        /// <summary>Plays one frame of FrameTime real seconds, in the engine's order.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            RunStarts();

            fixedAccumulator += FrameTime * Time.timeScale;
            int steps = 0;
            while (Time.timeScale > 0 && Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime * 0.999f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Call("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
                // After 50 fixed steps in one frame the time still owed is dropped; Unity bounds
                // this catch-up with Time.maximumDeltaTime instead of a step count.
                if (++steps >= 50) { fixedAccumulator = 0; break; }
            }

            RunStarts();
            Call("Update");
            // Every animator ticks here, after Update and before Invoke calls and coroutines are
            // stepped, whatever its updateMode; Unity moves AnimatePhysics animators in the
            // fixed-step loop and resumes yielded coroutines after Update but before its internal
            // animation update.
            foreach (Animator a in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToList())
                if (a.enabled && !a.destroyed && a.gameObject.activeInHierarchy) Guard(a, "Animator", () => a.Tick());
            RunInvokesAndRoutines();
            Call("LateUpdate");
            GUILayout.labels.Clear();
            Call("OnGUI");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void EndOfFrame()
        {
            foreach (Timed d in destroys.ToList())
                if (d.due <= Time.time + 1e-5f) { destroys.Remove(d); DestroyNow(d.target); }
            PlayerPrefs.Flush();
            if (pendingLoad != null)
            {
                object scene = pendingLoad;
                pendingLoad = null;
                DoLoad(scene is string s ? IndexOf(s) : (int)scene);
            }
        }

        internal static IEnumerable<GameObject> Live() { return all.Where(g => !g.destroyed); }

        internal static void Register(GameObject go) { all.Add(go); }

        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToList())
                foreach (Transform d in Tree(c)) yield return d;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in all.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.enabledField && !mb.destroyed) list.Add(mb);
            return list;
        }

        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Behaviours().Where(b => !b.started && b.awoken).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                    if (Running(mb) && !mb.started) { mb.started = true; Invoke(mb, "Start"); }
            }
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (Running(mb) && (mb.started || method == "OnGUI")) Invoke(mb, method);
        }

        static void RunInvokesAndRoutines()
        {
            foreach (GameObject go in all.ToList())
            {
                if (go.destroyed) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    foreach (Pending p in mb.invokes.Where(p => p.due <= Time.time + 1e-5f).OrderBy(p => p.due).ToList())
                    {
                        mb.invokes.Remove(p);
                        if (!mb.destroyed) Invoke(mb, p.method);
                    }
                    if (!go.activeInHierarchy) continue;
                    foreach (Routine r in mb.routines.ToList())
                    {
                        if (r.done || r.frame == Time.frameCount) continue;
                        if (r.www != null) r.www.Wait();
                        if (r.inner != null && !r.inner.done) continue;
                        if (r.until > Time.time + 1e-5f) continue;
                        if (!mb.destroyed) Step(mb, r);
                    }
                    mb.routines.RemoveAll(r => r.done);
                }
            }
        }

        internal static void Step(MonoBehaviour mb, Routine r)
        {
            r.www = null; r.inner = null; r.until = 0; r.frame = Time.frameCount;
            bool more = false;
            Guard(mb, "coroutine", () => more = r.body.MoveNext());
            if (!more) { r.done = true; return; }
            object y = r.body.Current;
            if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
            else if (y is WWW www) r.www = www;
            else if (y is Coroutine c) r.inner = c.routine;
            else if (y is IEnumerator e) r.inner = mb.StartCoroutine(e).routine;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        static void Guard(object target, string what, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string line = e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + what + ")";
                Errors.Add(line);
                Console.Error.WriteLine(line);
                Console.Error.WriteLine(e.StackTrace);
            }
        }

        /// <summary>Calls a script method by name, with an optional argument converted to its parameter type.</summary>
        internal static bool Invoke(Component target, string method, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), method);
            if (m == null) return false;
            object[] args = new object[m.GetParameters().Length];
            if (args.Length == 1)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                // A name given for a GameObject parameter (a particle hit's other object) is the active object of that name.
                args[0] = arg == null || pt.IsInstanceOfType(arg) ? arg : pt == typeof(GameObject) && arg is string s ? GameObject.Find(s)
                    : Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
            }
            Guard(target, method, () =>
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            });
            return true;
        }

        /// <summary>SendMessage: every script on the object that has the method gets it.</summary>
        public static void Send(GameObject go, string method, object arg = null)
        {
            // A method that no script on the object has is passed over without a word; Unity's
            // SendMessage, with its default RequireReceiver option, logs an error then.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Invoke(mb, method, arg);
        }

        // Awake and OnEnable as an object or component comes alive.
        static void Wake(Component c, bool enable)
        {
            if (c is MonoBehaviour mb)
            {
                bool first = !mb.awoken;
                if (first) { mb.awoken = true; Invoke(mb, "Awake"); }
                if ((first || enable) && mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable");
            }
            else if (c is Animator a && (enable || !a.awake)) { a.awake = true; if (a.enabledField) a.Restart(); }
        }

        internal static void ComponentAdded(Component c)
        {
            if (building || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
            Wake(c, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || b.gameObject.asset || !b.gameObject.activeInHierarchy) return;
            if (b.enabledField) Wake(b, true);
            else if (b is MonoBehaviour mb) Invoke(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (building || go.asset) return;
            Visit(go.transform, active);
        }

        static void Visit(Transform t, bool active)
        {
            GameObject go = t.gameObject;
            foreach (Component c in go.components.ToList())
            {
                if (active) Wake(c, true);
                else if (c is MonoBehaviour mb)
                {
                    if (mb.enabledField && mb.awoken) Invoke(mb, "OnDisable");
                    foreach (Routine r in mb.routines) r.done = true;
                }
            }
            foreach (Transform child in t.children.ToList())
                if (child.gameObject.activeSelf) Visit(child, active);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            destroys.Add(new Timed { target = obj, due = Time.time + t });
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                // Only OnDisable reaches the dying scripts: no OnDestroy is sent, here or for
                // objects cleared by a scene load, whereas Unity calls OnDestroy on the scripts of
                // destroyed objects that had been active.
                if (go.activeInHierarchy) Visit(go.transform, false);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (Transform t in Tree(go.transform).ToList())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    all.Remove(t.gameObject);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.enabledField && c.gameObject.activeInHierarchy) Invoke(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)original.Copy();
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            root.transform.localScale = source.transform.lossyScale;
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            foreach (Transform t in Tree(root.transform)) all.Add(t.gameObject);
            if (root.activeInHierarchy) Visit(root.transform, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.Copy();
                go.Attach(copy);
                copy.OnCloned();
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentField = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Array a)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object ne) ? ne : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
