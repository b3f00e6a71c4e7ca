// Stand-in for the Unity engine (UnityEngine), written for this project: objects, game objects, components and the built-in components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(g => g.live).SelectMany(g => g.GetComponents<T>()).ToArray();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return (Object)original.MemberwiseClone();
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            var offset = position - source.transform.position;
            foreach (var pair in map)
                if (pair.Value is Transform t) t.position = ((Transform)pair.Key).position + offset;
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, active = source.active };
            go.transform.parent = parent;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var t in source.transform.children)
                if (!t.destroyed) Clone(t.gameObject, go.transform, map);
            return go;
        }

        // Game scripts: their public fields, as Unity serializes them; stand-in components: all their state.
        static void CopyFields(Component from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engine || f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && Copy(f.GetValue(from), map, 0, out var value))
                        f.SetValue(to, value);
            }
        }

        static bool Copy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out var mapped)) result = mapped;
                return true;
            }
            var type = value.GetType();
            if (depth > 8) return false;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (Copy(array.GetValue(i), map, depth + 1, out var item)) copy.SetValue(item, i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                    copy.Add(Copy(element, map, depth + 1, out var item) ? item : null);
                result = copy;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.FullName.StartsWith("System.")) return false;
            result = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Copy(f.GetValue(value), map, depth + 1, out var item)) f.SetValue(result, item);
            return true;
        }

        public override string ToString() => name + " (" + GetType().Name + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool active = true, keep;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = (Transform)Attach(new Transform());
            if (inScene) Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => inScene && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awaken(this);
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = Attach((Component)Activator.CreateInstance(componentType, true));
            if (live) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.GetComponents<T>()).ToArray();

        // This object, then its children depth-first, skipping inactive branches.
        internal IEnumerable<GameObject> Tree()
        {
            if (!active || destroyed) yield break;
            yield return this;
            foreach (var t in transform.children.ToArray())
                foreach (var g in t.gameObject.Tree()) yield return g;
        }

        public void SendMessage(string methodName) => Engine.Send(new[] { this }, "SendMessage", methodName, false, null);
        public void SendMessage(string methodName, object value) => Engine.Send(new[] { this }, "SendMessage", methodName, true, value);
        public void BroadcastMessage(string methodName, object parameter) => Engine.Send(Tree(), "BroadcastMessage", methodName, true, parameter);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.live && g.name == name);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // Positions and rotations are world values; moving a parent does not move its children.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    // No gravity or collisions: the velocity moves the body once per fixed step.
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation => transform.rotation.zDegrees;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Mass is taken as 1, whereas Unity divides the force by the body's mass in both
            // modes.
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 normal, Collider2D collider, Collider2D otherCollider)
        {
            this.normal = normal;
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Vector2 normal { get; }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
    }

    public class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        internal static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a, b));
        internal static void Reset() => ignored.Clear();
    }

    public sealed class Camera : Behaviour
    {
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Fixed at 5 with no setter, whereas Unity's orthographicSize can be set.
        /// </summary>
        public float orthographicSize { get; } = 5f;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>
        /// Made empty on first use, whereas Unity gives a copy of the renderer's shared material
        /// with its shader and properties.
        /// </summary>
        public Material material => own ?? (own = new Material());
    }

    public sealed class SpriteRenderer : Renderer { }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>
        /// The body is empty, so no sound plays; Unity plays the clip at the given volume scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
