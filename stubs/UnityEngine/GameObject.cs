// Stand-in for the engine: GameObject, an object in the scene holding components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a Transform first, then its other components; active or not.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool activeSelfField = true;

        /// <summary>Set on a prefab's root (Prefab.Create): the object and its children are not in the scene.</summary>
        internal bool template;

        /// <summary>Set by DontDestroyOnLoad on a root object.</summary>
        internal bool keepOnLoad;

        public GameObject(string name)
        {
            objectName = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelfField && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>True when the object is in the scene (not destroyed, not part of a prefab).</summary>
        internal bool live { get { return !destroyed && !transform.root.gameObject.template; } }

        public void SetActive(bool value)
        {
            if (activeSelfField != value)
            {
                activeSelfField = value;
                Engine.Refresh(this);
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform t)
            {
                if (components.Count > 0)
                {
                    Transform old = (Transform)components[0];
                    t.CopyPlace(old);
                    components[0] = t;
                    return;
                }
                components.Insert(0, t);
                return;
            }
            components.Add(c);
        }

        /// <summary>
        /// Adds a component; an active scene object's new script gets Awake and OnEnable at once.
        /// A RectTransform replaces the Transform; UI parts and Canvas make the object a RectTransform.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            Type type = typeof(T);
            if (type.Assembly == typeof(GameObject).Assembly && !(transform is RectTransform)
                && (type.Namespace == "UnityEngine.UI" || type.Name == "Canvas"))
            {
                Attach(new RectTransform());
            }
            T c = (T)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        /// <summary>The first T on this object or one of its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Calls the method by name (private and overridden too) on every enabled script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
                {
                    MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, true, value);
                    if (m != null)
                    {
                        Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                }
            }
        }
    }
}
