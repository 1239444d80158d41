// Stand-in for the Unity engine's player loop: scenes, frames, messages, coroutines, destroys,
// prefab cloning and a plain 2D physics step. The start registers the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(GameObject go, double at)> destroys = new List<(GameObject, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static bool building;
        internal static int pendingLoad = -1;
        internal static double now;
        static int frame;

        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double at; public int frame; }

        public static void AddScene(int index, Action build) => scenes[index] = build;
        public static List<GameObject> Roots => roots.ToList();

        // Forgets every object and all time, input and device settings: a fresh start.
        public static void Reset()
        {
            roots.Clear(); destroys.Clear(); routines.Clear(); touching.Clear();
            pendingLoad = -1; now = 0; Time.timeScale = 1;
            Screen.width = 1280; Screen.height = 720; Input.mousePosition = default;
            PlayerPrefs.Reload();
        }

        // Takes a built object out of the scene: never updated nor found until instantiated.
        public static void Prefab(GameObject go) { roots.Remove(go); go.prefab = true; }

        // Destroys every scene object not kept by DontDestroyOnLoad, builds the scene and wakes it.
        public static void Load(int index)
        {
            foreach (var g in roots.Where(g => !g.keep).ToList()) Kill(g);
            int kept = roots.Count;
            building = true;
            try { scenes[index](); } finally { building = false; }
            foreach (var g in roots.Skip(kept).ToList()) if (g.self) Activate(g, true);
        }

        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.down = true;
            Frame();
        }

        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            // Unlike Unity, which may run zero or several fixed steps per frame, this engine runs
            // exactly one FixedUpdate and physics step per frame, and none while timeScale is 0.
            if (Time.timeScale > 0) { Starts(); Call("FixedUpdate"); Physics(); }
            Starts();
            Call("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && now + 1e-6 >= r.at) Step(r);
            Call("LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= now + 1e-6).ToList()) { destroys.Remove(d); Kill(d.go); }
            Input.down = false;
            if (pendingLoad >= 0) { int i = pendingLoad; pendingLoad = -1; Load(i); }
        }

        // Every active object of the running world, parents before children.
        public static IEnumerable<GameObject> World() => roots.ToList().Where(g => g.self).SelectMany(g => Tree(g, false));

        static IEnumerable<GameObject> Tree(GameObject go, bool all)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                if (all || c.go.self) foreach (var g in Tree(c.go, all)) yield return g;
        }

        static List<Behaviour> Live(string message) =>
            World().SelectMany(g => g.comps.OfType<Behaviour>()).Where(b => b.live && Method(b.GetType(), message) != null).ToList();

        static void Starts()
        {
            foreach (var b in Live("Start")) if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
        }

        static void Call(string message)
        {
            foreach (var b in Live(message)) if (b.live) Send(b, message);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
                methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        // A script's error is printed and the game goes on, as in Unity.
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message);
            try { m?.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException); }
        }

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Console.WriteLine("error: " + e); return; }
            if (!more || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            r.at = r.it.Current is WaitForSeconds w ? now + w.seconds : now;
            r.frame = frame;
            routines.Add(r);
        }

        internal static void Activate(GameObject go, bool on)
        {
            var list = Tree(go, false).SelectMany(g => g.comps.OfType<Behaviour>()).ToList();
            if (on) { Wake(list); return; }
            foreach (var b in list)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
                routines.RemoveAll(r => ReferenceEquals(r.owner, b));
            }
        }

        internal static void Wake(List<Behaviour> list)
        {
            foreach (var b in list)
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.enabled && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
            }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Activate(go, false);
            var all = Tree(go, true).ToList();
            foreach (var b in all.SelectMany(g => g.comps.OfType<Behaviour>())) if (b.awoken) Send(b, "OnDestroy");
            foreach (var g in all) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
            if (ReferenceEquals(go.transform.up, null)) roots.Remove(go); else go.transform.up.children.Remove(go.transform);
        }

        // Copies the hierarchy with its components; fields that point inside it point at the copies,
        // arrays are copied, other references stay.
        internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            if (root.self) Activate(root, true);
            return root;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, self = src.self };
            Transform from = src.transform, to = g.transform;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            map[src] = g; map[from] = to;
            foreach (var c in src.comps.Where(c => !(c is Transform)))
            {
                var k = (Component)Activator.CreateInstance(c.GetType());
                k.go = g; g.comps.Add(k); map[c] = k;
            }
            foreach (var ch in from.children) Copy(ch.gameObject, to, map);
            return g;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (!(v is Array a)) return v;
            var copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }

        // Dynamic bodies fall and move; colliders whose boxes start to overlap get their messages.
        static void Physics()
        {
            float dt = Time.deltaTime;
            var moves = World().SelectMany(g => g.comps.OfType<Rigidbody2D>()).Where(r => r.bodyType == RigidbodyType2D.Dynamic)
                .Select(r =>
                {
                    r.velocity = r.velocity + new Vector3(0, -9.81f * dt);
                    var t = r.transform;
                    return (t, depth: Depth(t), pos: t.position + r.velocity * dt,
                        rot: Quaternion.AngleAxis(r.angularVelocity * dt, Vector3.forward) * t.rotation);
                }).ToList();
            // Unlike Unity's physics, bodies are not pushed apart: a dynamic body keeps falling
            // through the ground and through anything else it overlaps.
            foreach (var m in moves.OrderBy(m => m.depth)) { m.t.position = m.pos; m.t.rotation = m.rot; }

            var cols = World().SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled)
                .Select(c => (c, p: c.transform.position, h: c.transform.HalfExtents(c.size), body: c.Body != null)).ToList();
            var touch = new HashSet<(Collider2D, Collider2D)>();
            var enter = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, b) = (cols[i], cols[j]);
                    // Capsules and rotated shapes are tested as upright boxes, and a pair counts
                    // only if at least one side has a body somewhere up its parent chain.
                    if (!(a.body || b.body) || Math.Abs(a.p.x - b.p.x) >= a.h.x + b.h.x || Math.Abs(a.p.y - b.p.y) >= a.h.y + b.h.y) continue;
                    touch.Add((a.c, b.c));
                    if (!touching.Contains((a.c, b.c)) && !touching.Contains((b.c, a.c))) enter.Add((a.c, b.c));
                }
            touching = touch;
            foreach (var (a, b) in enter)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                // Only enter messages are sent; unlike Unity, no Stay or Exit message follows.
                Tell(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D(b.gameObject));
                Tell(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D(a.gameObject));
            }
        }

        static int Depth(Transform t) => ReferenceEquals(t.up, null) ? 0 : 1 + Depth(t.up);

        static void Tell(GameObject go, string message, object arg)
        {
            foreach (var b in go.comps.OfType<Behaviour>().ToList()) if (b.awoken && !b.destroyed) Send(b, message, arg);
        }
    }
}
