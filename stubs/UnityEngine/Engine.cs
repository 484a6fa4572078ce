// Stand-in for the Unity engine's player loop and for the host's side of it: scenes registered by
// build index and built in code, Awake/OnEnable/Start/Update/FixedUpdate and the other messages,
// coroutines, invokes, deferred Destroy, and the controls a host or a test drives (frames, touch,
// back key, app pause, a reset of the whole world, what the screen shows).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; public bool done; }
        internal class Invocation
        {
            public MonoBehaviour owner; public string method; public float at, rate;
            public Invocation(MonoBehaviour owner, string method, float delay, float rate)
            {
                this.owner = owner; this.method = method; at = Time.time + delay; this.rate = rate;
            }
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Component> all = new List<Component>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Routine> routines = new List<Routine>();
        static List<string> sceneNames = new List<string>();
        static List<System.Action> sceneBuilders = new List<System.Action>();
        static bool loading;
        static float fixedClock;
        internal static int pendingScene = -1;
        internal static int scene = -1;
        public static System.IO.TextWriter Output = System.Console.Out;
        /// <summary>Exceptions thrown by scripts: printed and kept, and the frame goes on, as in the engine.</summary>
        public static List<string> Errors = new List<string>();

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

        public static void Print(string line) { Output.WriteLine(line); }

        // ---- Scenes -------------------------------------------------------------------------
        public static void RegisterScene(string name, System.Action build) { sceneNames.Add(name); sceneBuilders.Add(build); }
        public static string SceneName(int index) { return index >= 0 && index < sceneNames.Count ? sceneNames[index] : ""; }
        internal static int SceneIndex(string name) { return sceneNames.IndexOf(name); }

        static void LoadNow(int index)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.persistent) DestroyNow(root);
            scene = index;
            Time.levelLoadTime = Time.time;
            loading = true;
            try { sceneBuilders[index](); } finally { loading = false; }
            foreach (GameObject root in roots.ToArray()) Refresh(root);
            SceneManager.OnLoaded(new Scene(sceneNames[index], index));
            Flush();
        }

        /// <summary>Takes a built object out of the world, as a prefab that Instantiate copies.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        // ---- The player loop ----------------------------------------------------------------
        public static void Frame()
        {
            Time.frameCount++;
            // Each frame lasts exactly 1/60 s scaled by timeScale here, unlike Unity, where
            // deltaTime follows the measured frame time. At timeScale 1, deltaTime is about
            // 0.0167, so 60 frames bring Time.time to 1.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedClock -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Behaviours())
                    if (b.live && b.started) Call(b, "FixedUpdate");
                Physics2D.Step();
                Resume(typeof(WaitForFixedUpdate));
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && b.started) Call(b, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at - 1e-5f) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            Resume(null);
            Resume(typeof(WaitForSeconds));
            Resume(typeof(WaitForEndOfFrame));
            Flush();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.Ceil(seconds * 60f - 0.001f); i++) Frame();
        }

        static List<MonoBehaviour> Behaviours() { return all.OfType<MonoBehaviour>().ToList(); }

        // ---- The host's controls ------------------------------------------------------------
        public static void Press() { Input.held = true; Input.down = true; }
        public static void Release() { Input.held = false; Input.up = true; }
        public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }

        /// <summary>Sends the app to the background (true) or back (false).</summary>
        public static void AppPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.live) Call(b, "OnApplicationPause", paused);
        }

        /// <summary>The active objects of that name in the world, in hierarchy order.</summary>
        public static List<GameObject> Find(string name)
        {
            return World().Where(go => go.name == name).ToList();
        }

        /// <summary>The scene's name, then each active Text as "parent/object: text".</summary>
        public static List<string> Screen()
        {
            List<string> lines = new List<string> { "[" + SceneName(scene) + "]" };
            foreach (GameObject go in World())
            {
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.text != "")
                    lines.Add("  " + (go.transform.parent != null ? go.transform.parent.name + "/" : "") + go.name + ": " + text.text);
            }
            return lines;
        }

        static IEnumerable<GameObject> World()
        {
            Stack<Transform> open = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (open.Count > 0)
            {
                Transform t = open.Pop();
                if (!t.gameObject.activeInHierarchy) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) open.Push(t.GetChild(i));
            }
        }

        /// <summary>
        /// Destroys every object and puts the static state of the stand-ins and of the given
        /// assemblies back as it was at the first reset, as a fresh start of the app would.
        /// </summary>
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            foreach (Assembly assembly in assemblies.Prepend(typeof(Engine).Assembly))
                foreach (System.Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral) continue;
                        if (!initialStatics.TryGetValue(f, out object value)) initialStatics[f] = value = f.GetValue(null);
                        // A collection that started empty starts empty again.
                        if (value is ICollection c && c.Count == 0 && !(value is System.Array)) value = System.Activator.CreateInstance(value.GetType());
                        f.SetValue(null, value);
                    }
            Random.InitState(1);
        }

        // ---- Messages, activation and destruction --------------------------------------------
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (b.destroyed) return;
            MethodInfo m = Method(b.GetType(), message, args.Length);
            if (m == null && args.Length > 0) { m = Method(b.GetType(), message, 0); args = new object[0]; }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        static MethodInfo Method(System.Type type, string name, int arity)
        {
            string key = type.FullName + "." + name + "/" + arity;
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (System.Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == arity);
                methods[key] = found;
            }
            return found;
        }

        /// <summary>A script's exception: kept in Errors and printed.</summary>
        public static void Fail(System.Exception e)
        {
            Errors.Add(e.ToString());
            Print("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Awake on first activation, then OnEnable or OnDisable as the state changes.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform child in go.transform) Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (loading || b.destroyed) return;
            if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.enabled && b.gameObject.activeInHierarchy;
            if (on && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!on && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (!b.gameObject.activeInHierarchy) Stop(b);
        }

        static void Stop(MonoBehaviour b)
        {
            foreach (Routine r in routines.Where(r => r.owner == b)) r.done = true;
            routines.RemoveAll(r => r.owner == b);
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c && !c.destroyed) { Off(c); c.gameObject.components.Remove(c); }
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (Component c in go.components) Off(c);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
        }

        static void Off(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                // OnDestroy is called here even on a script that was never awoken. Unity calls it
                // only on objects that have been active.
                Call(b, "OnDestroy");
                Stop(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
            all.Remove(c);
        }

        // ---- Coroutines and copies ----------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator body)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = b, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.body.MoveNext(); }
            catch (System.Exception e) { Fail(e); }
            if (!more) { r.done = true; routines.Remove(r); return; }
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        /// <summary>Resumes the routines waiting on that kind of instruction (null: the next frame).</summary>
        static void Resume(System.Type kind)
        {
            foreach (Routine r in routines.ToArray())
            {
                System.Type waits = r.wait is YieldInstruction ? r.wait.GetType() : null;
                if (r.done || waits != kind) continue;
                if (kind == null && r.frame == Time.frameCount) continue;
                if (kind == typeof(WaitForSeconds) && Time.time < r.until - 1e-5f) continue;
                Step(r);
            }
        }

        /// <summary>
        /// Copies a whole hierarchy with its components; fields of the copies that pointed inside
        /// the original point at the matching copies. Scripts copy their public and serialized
        /// fields, the engine's own components copy all of theirs.
        /// </summary>
        internal static Object Clone(Object original, System.Action<Transform> place)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (place != null) place(copy.transform);
            loading = wasLoading;
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null) go.transform.SetParent(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)System.Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (System.Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engines = t.Assembly == typeof(Engine).Assembly;
                // A public field marked NonSerialized is copied here too. Unity's Instantiate
                // leaves such a field at the new object's own value.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engines || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// Values other than engine objects, or arrays and lists of them, come back as they are. A
        /// copy's List&lt;int&gt; or serializable class is therefore the very instance of the
        /// original, where Unity's Instantiate gives the copy its own.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is System.Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                System.Array copy = (System.Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)System.Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
