// Stand-in for the engine's player loop (UnityEngine): this static class plays the part the
// engine plays. It keeps the scene's objects, builds registered scenes, delivers the messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable,
// OnLevelWasLoaded), runs coroutines, Invoke calls, physics and delayed destroys, and takes the
// input that a player would give. One frame is 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        class Scene
        {
            public int index;
            public string name;
            public Action build;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> pendingAdditive = new List<string>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int? pendingLoad;
        internal static int building;
        internal static int frame;
        static double unscaled;
        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> GuiLabels = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();

        public static Vector3 Acceleration { get { return Input.accel; } set { Input.accel = value; } }

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingAdditive.Clear();
            loads.Clear();
            pendingLoad = null;
            building = 0;
            frame = 0;
            unscaled = Time.now = 0;
            Time.timeScale = 1f;
            PlayerPrefs.values.Clear();
            AudioListener.volume = 1f;
            Input.held.Clear();
            Input.touches = new Touch[0];
            Input.accel = Vector3.zero;
            Application.level = 0;
            Log.Clear();
            GuiLabels.Clear();
            OpenedUrls.Clear();
        }

        /// <summary>Runs build as a scene load does: Awake/OnEnable wait until it returns.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0)
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null) Activate(go);
        }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes.Add(new Scene { index = buildIndex, name = name, build = build });
        }

        public static void KeyDown(KeyCode key) { if (!Input.held.ContainsKey(key)) Input.held[key] = frame; }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        public static void Run(float seconds)
        {
            double end = unscaled + seconds - 1e-6;
            while (unscaled < end) Step();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            foreach (MonoBehaviour mb in Behaviours(false))
            {
                if (mb.started || !mb.awoken) continue;
                mb.started = true;
                object result = Call(mb, "Start", new object[0]);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            // Each frame here runs FixedUpdate and the rigidbody step exactly once, using the
            // frame's deltaTime; Unity instead accumulates elapsed time and may run zero or
            // several fixed steps in one frame.
            if (Time.timeScale != 0)
            {
                Message("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Step(Time.deltaTime);
            }
            Message("Update");
            ResumeCoroutines();
            RunInvokes();
            Message("LateUpdate");
            GuiLabels.Clear();
            // OnGUI is sent once per frame here, while Unity sends it once per GUI event, so at
            // least a layout and a repaint call each frame; GuiLabels therefore holds the labels
            // of this single call.
            Message("OnGUI");
            EndOfFrame();
            frame++;
            unscaled += 0.02;
            Time.now += Time.deltaTime;
        }

        static List<MonoBehaviour> Behaviours(bool startedOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && (mb.started || !startedOnly)) list.Add(mb);
            }
            return list;
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in Behaviours(true))
                if (!mb.destroyed && mb.enabled && mb.owner.activeInHierarchy) Call(mb, name, new object[0]);
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name, whatever its access; a script without it is skipped.</summary>
        internal static object Call(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return null;
            // An exception thrown by the script is rethrown with its own stack trace and ends the
            // whole frame; Unity logs such an exception and goes on with the remaining scripts and
            // messages.
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>Awake and OnEnable for the scripts of an active object and its children.</summary>
        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.owner);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake", new object[0]);
            if (mb.enabled && !mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnEnable", new object[0]);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (active)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable", new object[0]);
                }
                else
                {
                    coroutines.RemoveAll(co => co.owner == mb);
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", new object[0]);
                }
            }
        }

        /// <summary>What the serializer gives a fresh script: empty arrays, lists and strings, and
        /// new instances of serializable classes, in place of nulls in its public fields.</summary>
        internal static void Serialize(object target, int depth)
        {
            // Nested serializable classes are filled only down to depth 4 below the script;
            // Unity's serializer goes on down to its depth limit of 10.
            if (!(target is MonoBehaviour) && depth == 0 || depth > 4) return;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    object value = Activator.CreateInstance(t);
                    Serialize(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            if (!co.routine.MoveNext())
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            object y = co.routine.Current;
            if (y is WaitForSeconds w) co.waitingFor = Time.now + w.seconds - 1e-6;
            else if (y is Coroutine) co.waitingFor = y;
            co.yieldFrame = frame;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { coroutines.Remove(co); continue; }
                bool ready = co.waitingFor is double until ? Time.now >= until
                    : co.waitingFor is Coroutine inner ? inner.done
                    : co.yieldFrame < frame;
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            coroutines.RemoveAll(co => co.owner == owner && co.methodName == methodName);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.now + delay - 1e-6, repeat = repeat });
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => Time.now >= i.due);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation i in due)
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                if (Find(i.owner.GetType(), i.method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    invokes.Remove(i);
                    continue;
                }
                Call(i.owner, i.method, new object[0]);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
                destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay - 1e-6));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.owner);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            var comp = (Component)obj;
            if (comp is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.owner.activeInHierarchy) Call(mb, "OnDisable", new object[0]);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            if (!(comp is Transform)) comp.owner.components.Remove(comp);
            comp.destroyed = true;
        }

        static void EndOfFrame()
        {
            var due = destroys.FindAll(d => Time.now >= d.Value);
            destroys.RemoveAll(d => Time.now >= d.Value);
            foreach (var d in due) DestroyNow(d.Key);

            foreach (string name in pendingAdditive.ToArray())
            {
                pendingAdditive.Remove(name);
                Scene scene = scenes.Find(s => s.name == name);
                if (scene == null) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                else Build(scene.build);
            }

            foreach (AsyncOperation op in loads.ToArray())
            {
                // Load progress rises by a fixed 0.3 per frame up to 0.9 here, whatever the scene;
                // in Unity it follows the actual loading work, though it likewise holds at 0.9
                // while allowSceneActivation is false.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    op.progress = 1f;
                    op.isDone = true;
                    pendingLoad = op.buildIndex;
                }
            }

            if (pendingLoad.HasValue)
            {
                int index = pendingLoad.Value;
                pendingLoad = null;
                Scene scene = scenes.Find(s => s.index == index);
                if (scene == null)
                {
                    Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                    return;
                }
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
                coroutines.Clear();
                invokes.Clear();
                destroys.Clear();
                loads.Clear();
                Application.level = index;
                Build(scene.build);
                foreach (MonoBehaviour mb in Behaviours(false))
                    if (mb.awoken) Call(mb, "OnLevelWasLoaded", new object[] { index });
            }
        }
    }
}
