// Stand-in for the engine: the base of the 2D trigger colliders.

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned world shape (no rotation) from the object's world position and lossy scale.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// World x, y scale of the object.
        /// </summary>
        internal Vector2 WorldScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        /// <summary>
        /// World centre of the shape.
        /// </summary>
        internal Vector2 Center()
        {
            return transform.position;
        }

        /// <summary>
        /// Half width and half height of the shape's world box.
        /// </summary>
        internal abstract Vector2 HalfExtents();
    }
}
