// Stand-in for the engine: Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject; its lookups forward to the object.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner?.transform; } }

        public string tag { get { return owner.tag; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }
}
