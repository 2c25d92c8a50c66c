// A stand-in for Unity's engine, not Unity: Component, Behaviour, MonoBehaviour, Transform and CanvasGroup, with only the members that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which sends them; PlayerLoop only reads it to skip Start and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls the method (private ones too) after the given seconds, even on an inactive object.
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        List<Transform> siblings => parent is null ? PlayerLoop.roots : parent.children;

        public void SetParent(Transform p)
        {
            Detach();
            parent = p;
            siblings.Add(this);
        }
        internal void Detach()
        {
            siblings.Remove(this);
            parent = null;
        }

        public Transform GetChild(int index) =>
            index >= 0 && index < children.Count ? children[index] : throw new UnityException("Transform child out of bounds");
        public int GetSiblingIndex() => siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            List<Transform> list = siblings;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < childCount; i++) yield return GetChild(i);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
