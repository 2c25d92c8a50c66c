// A stand-in for Unity's engine, not Unity: Object and GameObject, with only the members that the scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null; otherwise objects are equal only to themselves.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        internal virtual void Kill() => destroyed = true;

        // Copies a GameObject with its components and children; references inside the copy point to the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject can be copied in this stub; a Component original fails this cast,
            // unlike Unity, which copies the component's GameObject and returns the copied
            // component.
            GameObject copy = ((GameObject)(Object)original).Copy(null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                            f.SetValue(c, to);
            return (T)(Object)copy;
        }

        // Destroyed at the end of the frame, or once t seconds have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            float due = Time.time + t;
            if (!PlayerLoop.destroys.TryGetValue(obj, out float earlier) || due < earlier)
                PlayerLoop.destroys[obj] = due;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.roots.Add(transform);
        }

        /// <summary>
        /// Only sets the flag in this stub, unlike Unity, which also calls OnEnable or OnDisable on
        /// the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Active objects of the loaded scene only.
        public static GameObject Find(string name) => Find(PlayerLoop.roots, name);
        static GameObject Find(List<Transform> list, string name)
        {
            foreach (Transform t in list)
            {
                if (!t.gameObject.activeSelf) continue;
                if (t.gameObject.name == name) return t.gameObject;
                GameObject found = Find(t.children, name);
                if (found is not null) return found;
            }
            return null;
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name);
            copy.SetActive(activeSelf);
            if (parent is not null) copy.transform.SetParent(parent);
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                if (c is not Transform)
                {
                    Component k = c.Clone();
                    k.gameObject = copy;
                    if (k is MonoBehaviour m) m.started = false;
                    copy.components.Add(k);
                    map[c] = k;
                }
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform, map);
            return copy;
        }

        internal override void Kill()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            transform.Detach();
        }
    }
}
