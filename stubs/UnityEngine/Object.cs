// Stand-in for the engine: Object, the base of everything the engine owns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects: a name, copies, destruction (a destroyed object equals null) and
    /// finding live scene components by type.
    /// </summary>
    public class Object
    {
        [NonSerialized]
        internal string objectName = "";

        [NonSerialized]
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : objectName; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>A live scene copy of a GameObject or component (with its whole object).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent);
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.DestroyLater(obj);
        }

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>The first component of type T on an active live scene object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.LiveComponents())
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>Every component of type T on active live scene objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component c in Engine.LiveComponents())
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
