// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDead => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsDead;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object CloneShallow() => (Object)MemberwiseClone();

        /// <summary>
        /// Unity destroys at the end of the current frame, while this stub destroys at once;
        /// removing a single component here also sends it no OnDisable or OnDestroy, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        /// <summary>
        /// Unity ignores a target that is not at the root of its hierarchy and logs a warning,
        /// while this stub marks that target's root as kept instead.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.CloneTree(null);
            if (original is Component c) return ((GameObject)Instantiate(c.gameObject)).GetComponent(c.GetType());
            Object copy = original.CloneShallow();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool persistent;
        internal bool inScene;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            components.Add(new Transform { gameObject = this });
            if (inScene) EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool active { get => activeSelf; set => SetActive(value); }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var before = Behaviours().Where(b => b.gameObject.activeInHierarchy).ToList();
            activeSelf = value;
            if (!inScene) return;
            if (value)
            {
                foreach (var b in Behaviours())
                    if (b.gameObject.activeInHierarchy && !before.Contains(b)) b.Activate();
            }
            else
            {
                foreach (var b in before)
                    if (!b.gameObject.activeInHierarchy) EngineHost.Send(b, "OnDisable", null);
            }
        }

        IEnumerable<MonoBehaviour> Behaviours() =>
            transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // The engine's serializer gives every public string field an empty string.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
            components.Add(c);
            if (inScene && activeInHierarchy && c is MonoBehaviour mb) mb.Activate();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        /// <summary>Depth first, this object first; active objects only unless asked.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            transform.SelfAndDescendants()
                .Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.Where(type.IsInstanceOfType)).ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        /// <summary>Calls the named method, of any visibility, on every behaviour of an active object.</summary>
        public void SendMessage(string methodName) => SendMessage(methodName, null);

        public void SendMessage(string methodName, object value)
        {
            if (!inScene || !activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) EngineHost.Send(b, methodName, value);
        }

        /// <summary>Only active objects are found.</summary>
        public static GameObject Find(string name) =>
            EngineHost.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Find above matches whole names only, while Unity's GameObject.Find follows a name that
        /// contains '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal void DestroyTree()
        {
            foreach (var t in transform.SelfAndDescendants().ToList())
            {
                GameObject g = t.gameObject;
                if (g.inScene && g.activeInHierarchy)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) { EngineHost.Send(b, "OnDisable", null); EngineHost.Send(b, "OnDestroy", null); }
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                EngineHost.objects.Remove(g);
            }
            transform.SetParentRaw(null);
        }

        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(parent == null && !name.EndsWith("(Clone)") ? name + "(Clone)" : name, true);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.components.Clear();
            foreach (var c in components)
            {
                var cc = (Component)c.CloneShallow();
                cc.gameObject = copy;
                cc.destroyed = false;
                cc.OnCloned();
                copy.components.Add(cc);
            }
            Transform ct = copy.transform;
            if (parent != null) ct.SetParentRaw(parent);
            foreach (var child in transform.children.ToList()) child.gameObject.CloneTree(ct);
            if (parent == null)
                foreach (var t in ct.SelfAndDescendants())
                    if (t.gameObject.activeInHierarchy)
                        foreach (var b in t.gameObject.components.OfType<MonoBehaviour>()) b.Activate();
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        internal override bool IsDead => destroyed || go == null || go.destroyed;

        public Animation animation => go.animation;
        public Camera camera => go.camera;
        public Collider collider => go.collider;
        public Rigidbody rigidbody => go.rigidbody;
        public Renderer renderer => go.renderer;
        public ParticleSystem particleSystem => go.particleSystem;

        internal virtual void OnCloned() { }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it sends no OnEnable or OnDisable. Activation in
        /// this stub sends OnEnable even when enabled is false, unlike Unity, which calls OnEnable
        /// only on enabled behaviours.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void OnCloned() { awoken = started = false; }

        /// <summary>Awake once, then OnEnable; Start follows before the first Update.</summary>
        internal void Activate()
        {
            if (!awoken) { awoken = true; EngineHost.Send(this, "Awake", null); }
            EngineHost.Send(this, "OnEnable", null);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override void OnCloned()
        {
            children = new List<Transform>();
            parentTransform = null;
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        /// <summary>Re-parenting keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
            }
        }

        internal void SetParentRaw(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        /// <summary>Finds a child by name, or by a path of names such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Turns about an axis of its own.</summary>
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
