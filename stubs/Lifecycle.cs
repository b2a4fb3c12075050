// Stands in for the Unity engine's player loop: Awake, OnEnable, Start, FixedUpdate, the physics
// step, Update, coroutines and destroys, run one frame at a time by the host that plays the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Setting this changes nothing in this stub, because FixedUpdate and the physics step
        /// always advance by the host's constant 0.02 s; Unity steps them by Time.fixedDeltaTime
        /// instead.
        /// </summary>
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The engine's side: the program that plays the engine builds scenes, feeds input and calls
    /// Frame with a fixed step of 0.02 s.
    /// </summary>
    public static class Host
    {
        public const float Step = 0.02f;
        public static bool quit;
        public static readonly List<string> errors = new List<string>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(Animator animator, int play, AnimationEvent clip, float at)> animationEvents = new List<(Animator, int, AnimationEvent, float)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static string activeScene = "";
        static int building;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>
        /// Runs a builder with Awake and OnEnable held back, then wakes what it made, as a scene's
        /// objects wake once the whole scene is loaded.
        /// </summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0)
                foreach (GameObject g in GameObject.live.ToArray())
                    foreach (Component c in g.components.ToArray()) Refresh(c);
        }

        /// <summary>
        /// Clears every object and all engine state, for a fresh start in the same process.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.live)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            GameObject.live.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            animationEvents.Clear();
            scenes.Clear();
            errors.Clear();
            pendingScene = null;
            activeScene = "";
            quit = false;
            Time.time = Time.unscaledTime = Time.deltaTime = fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            AudioListener.volume = 1;
            Physics2D.Clear();
            Purchasing.UnityPurchasing.allowNext = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            PlayerPrefs.Load();
            Random.Seed();
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame here is exactly one Step of game time scaled by timeScale, so at
            // timeScale 1 deltaTime is 0.02 s on every frame, whereas Unity measures deltaTime
            // from the real time the previous frame took.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Step;
            if (pendingScene != null) LoadPendingScene();

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.onEnabled && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }

            fixedTime += Time.deltaTime;
            while (fixedTime >= Step - 1e-6f)
            {
                fixedTime -= Step;
                float dt = Time.deltaTime;
                Time.deltaTime = Step;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.onEnabled && b.started && !b.destroyed) Call(b, "FixedUpdate");
                Physics2D.Simulate(Step);
                Time.deltaTime = dt;
            }

            // A behaviour enabled during the pass gets its first Update in the next frame.
            foreach (MonoBehaviour b in behaviours.Where(b => b.onEnabled && b.started).ToArray())
                if (b.onEnabled && !b.destroyed) Call(b, "Update");

            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && !b.destroyed && c.frame < Time.frameCount && Ready(c)) Resume(c);

            foreach (var e in animationEvents.ToArray())
            {
                if (e.at > Time.time) continue;
                animationEvents.Remove(e);
                if (!e.animator || e.animator.plays != e.play || !e.animator.gameObject.activeInHierarchy) continue;
                if (e.clip.target != null) e.clip.target.SetActive(e.clip.active);
                else e.animator.gameObject.Send(e.clip.functionName, null);
            }

            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until - 1e-5f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void Resume(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            errors.Add(e.ToString());
            Console.WriteLine("Exception: " + e);
        }

        /// <summary>
        /// Brings a component's Awake, OnEnable and OnDisable in line with its object's state.
        /// </summary>
        internal static void Refresh(Component c)
        {
            if (building > 0 || c.destroyed) return;
            if (c is Animator a)
            {
                bool running = a.go.activeInHierarchy && a._enabled;
                if (running && !a.running && a.defaultState != "") a.Play(a.defaultState);
                a.running = running;
            }
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.go.activeInHierarchy && b._enabled && !b.destroyed && b.awoken;
            if (on && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!on && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        internal static void ActivationChanged(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go.transform, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Refresh(c);
                    if (!g.activeInHierarchy && c is MonoBehaviour b) b.StopAllCoroutines();
                }
            }
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.go);
            foreach (Transform child in t.children.ToArray()) Collect(child, all);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform._parent?.children.Remove(go.transform);
                GameObject.live.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                    b.StopAllCoroutines();
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                if (!(c is Transform)) c.go.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation op = pendingOperation;
            pendingScene = null;
            foreach (GameObject g in GameObject.live.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(g);
            activeScene = name;
            Build(scenes[name]);
            int index = scenes.Keys.ToList().IndexOf(name);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.go.activeInHierarchy && !b.destroyed) Call(b, "OnLevelWasLoaded", index);
            op.isDone = true;
        }

        /// <summary>
        /// Copies a whole hierarchy with its components' fields; references that point inside the
        /// copied hierarchy are pointed at the copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            try
            {
                GameObject copy = CopyTree(source.transform, map).go;
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
                if (parent != null) copy.transform.SetParent(parent, false);
                else { copy.transform.lp = source.transform.position; copy.transform.lr = source.transform.rotation; }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { building--; }
            Build(() => { });
            return map[original];
        }

        static Transform CopyTree(Transform t, Dictionary<Object, Object> map)
        {
            var g = new GameObject(t.go.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.layer = t.go.layer;
            g.tag = t.go.tag;
            g.SetActive(t.go.activeSelf);
            g.transform.lp = t.lp; g.transform.lr = t.lr; g.transform.ls = t.ls;
            map[t.go] = g;
            map[t] = g.transform;
            foreach (Component c in t.go.components)
            {
                if (c is Transform) continue;
                Component n = g.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
            }
            foreach (Transform child in t.children) CopyTree(child, map).SetParent(g.transform, false);
            return g.transform;
        }

        static bool IsStandIn(Type t) { return t.Assembly == typeof(Host).Assembly; }

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (all || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(type, IsStandIn(type)))
                f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
        }

        static object Remap(object v, Type type, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object c) ? c : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), na.GetType().GetElementType(), map), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) nl.Add(Remap(e, null, map));
                    return nl;
            }
            if (v.GetType().IsClass && v.GetType().IsSerializable && !(v is Delegate))
            {
                object n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, v.GetType(), map);
                return n;
            }
            return v;
        }

        /// <summary>
        /// What the inspector gives a newly added script: empty strings, arrays and lists, and
        /// new instances of its serializable classes; object references stay null.
        /// </summary>
        internal static void SetSerializedDefaults(object o, int depth = 0)
        {
            if (IsStandIn(o.GetType()) || depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType(), false))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object n = Activator.CreateInstance(t);
                    SetSerializedDefaults(n, depth + 1);
                    f.SetValue(o, n);
                }
            }
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        static readonly PointerEventData pointer = new PointerEventData(null);

        /// <summary>
        /// Moves the mouse; a pointer that is down on an object follows it.
        /// </summary>
        public static void SetMouse(bool down, Vector3 position)
        {
            Input.mouseDown = down;
            Input.mousePosition = position;
            pointer.position = position;
        }

        /// <summary>
        /// Delivers a pointer press or release to the object's pointer handlers, as the event
        /// system does for a touch on that object.
        /// </summary>
        public static void Pointer(GameObject target, bool down, Vector2 position)
        {
            PointerEventData data = pointer;
            data.position = position;
            // Only handlers on the target itself are called, whereas Unity's event system hands a
            // press to the nearest object up the hierarchy that has a handler; no raycast is done
            // either, so the caller chooses which object is touched.
            foreach (Component c in target.components.ToArray())
            {
                if (down && c is IPointerDownHandler d) d.OnPointerDown(data);
                if (!down && c is IPointerUpHandler u) u.OnPointerUp(data);
            }
        }

        /// <summary>
        /// Tells every behaviour that the app was sent to the background (true) or resumed (false).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.go.activeInHierarchy) Call(b, "OnApplicationPause", paused);
        }
    }
}
