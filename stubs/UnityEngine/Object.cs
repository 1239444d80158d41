// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform. Engine.cs runs their messages, frames, coroutines and physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string own;
        public virtual string name { get => own; set => own = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            // A Component passed here fails this cast to GameObject. Unity instead copies that
            // component's GameObject and returns the copy's component.
            var t = ((GameObject)(Object)original).transform;
            return Instantiate(original, t.localPosition, t.localRotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);

        public static void Destroy(Object obj, float t = 0)
        {
            // Only GameObjects are scheduled, so destroying a Component does nothing here. Unity
            // removes that component from its GameObject.
            if (obj is GameObject g && Alive(g)) Engine.destroys.Add((g, Engine.now + t));
        }

        public static void DontDestroyOnLoad(Object obj) => (obj as GameObject ?? ((Component)obj).gameObject).Root.keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        internal bool self = true, prefab, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        // In the running world: not a prefab, not destroyed, and not in a scene still being built.
        internal bool InWorld => !Root.prefab && !destroyed && !Engine.building;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (value == self) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy && InWorld) Engine.Activate(this, value);
        }

        public T GetComponent<T>() => comps.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            comps.Add(c);
            if (InWorld && activeInHierarchy && c is Behaviour b) Engine.Wake(new List<Behaviour> { b });
            return c;
        }

        /// <summary>
        /// An unknown tag gives null here, unlike Unity, which throws for a tag not defined in the
        /// project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.World().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        // awoken: Awake has run; live: OnEnable has run and OnDisable not since; started: Start has run.
        [NonSerialized] internal bool awoken, live, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value && awoken && go.activeInHierarchy && go.InWorld) { live = true; Engine.Send(this, "OnEnable"); }
                else if (!value && live) { live = false; Engine.Send(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the named coroutine, public or private, up to its first yield.
        public void StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName);
            // A missing method or an inactive object makes this do nothing and print nothing,
            // where Unity logs an error. It also returns nothing, while Unity returns a Coroutine.
            if (m != null && go.activeInHierarchy) Engine.Step(new Engine.Routine { owner = this, it = (System.Collections.IEnumerator)m.Invoke(this, null) });
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform up;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => up; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        // Setting the parent keeps the world position and rotation unless told otherwise.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (up == null) Engine.roots.Remove(go); else up.children.Remove(this);
            up = p;
            if (p == null) Engine.roots.Add(go); else p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        Vector3 lossyScale => up == null ? localScale : Mul(up.lossyScale, localScale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * Mul(up.lossyScale, localPosition);
            set
            {
                if (up == null) { localPosition = value; return; }
                Vector3 d = Quaternion.Inverse(up.rotation) * (value - up.position), s = up.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        // Half the size of a box of this size, as it lies in the world, turned and scaled.
        internal Vector2 HalfExtents(Vector2 size)
        {
            Vector3 s = lossyScale, ax = rotation * new Vector3(size.x * s.x / 2, 0), ay = rotation * new Vector3(0, size.y * s.y / 2);
            return new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
        }

        // Both move in the object's own space.
        public void Translate(Vector3 translation) => position = position + rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }
}
