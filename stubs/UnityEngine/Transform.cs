// Stand-in for the engine: Transform, an object's place in the hierarchy and in the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parent, children, and local position, Z rotation and scale; world values follow the parents.
    /// Rotation about X and Y is kept but not used in the world maths (the game is 2D).
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized]
        internal Transform parentField;

        internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 localPositionField;
        internal Vector3 localEulerField;
        internal Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return Normalized(localEulerField); }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return Normalized(WorldEuler()); }
            set { localEulerField = parentField == null ? value : value - parentField.WorldEuler(); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScaleField;
                return parentField == null ? s : Scale(s, parentField.lossyScale);
            }
        }

        public Transform parent
        {
            get { return parentField; }
        }

        internal Transform root { get { return parentField == null ? this : parentField.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Moves this object under p (null: to the root), keeping its world place or its local values.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (t == this)
                {
                    return;
                }
            }
            Vector3 pos = position;
            Vector3 euler = WorldEuler();
            Vector3 scale = lossyScale;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                localScaleField = p == null ? scale : Divide(scale, p.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        /// <summary>Changes the parent without moving or messages.</summary>
        internal void Link(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        /// <summary>Takes the place of another transform on the same object (AddComponent of a RectTransform).</summary>
        internal void CopyPlace(Transform old)
        {
            localPositionField = old.localPositionField;
            localEulerField = old.localEulerField;
            localScaleField = old.localScaleField;
            parentField = old.parentField;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform child in children)
            {
                child.parentField = this;
            }
            old.children.Clear();
            old.parentField = null;
        }

        /// <summary>A point in this transform's space turned into a world point.</summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Rotate(Scale(p, localScaleField), localEulerField.z) + localPositionField;
            return parentField == null ? v : parentField.TransformPoint(v);
        }

        /// <summary>A world point turned into a point in this transform's space.</summary>
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentField == null ? p : parentField.InverseTransformPoint(p);
            return Divide(Rotate(v - localPositionField, -localEulerField.z), localScaleField);
        }

        private Vector3 WorldEuler()
        {
            return parentField == null ? localEulerField : localEulerField + parentField.WorldEuler();
        }

        private static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180.0;
            double c = Math.Cos(a);
            double s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        private static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        private static Vector3 Normalized(Vector3 e)
        {
            return new Vector3(Mathf.Repeat(e.x, 360f) % 360f, Mathf.Repeat(e.y, 360f) % 360f, Mathf.Repeat(e.z, 360f) % 360f);
        }
    }
}
