// Stand-in for the engine: Bounds, an axis-aligned box.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box from its centre and size.
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min { get { return center - size / 2f; } }

        public Vector3 max { get { return center + size / 2f; } }
    }
}
