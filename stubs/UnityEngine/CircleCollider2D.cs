// Stand-in for the engine: the 2D circle collider.

namespace UnityEngine
{
    /// <summary>
    /// A circle of radius x the larger lossy scale axis around the object's position.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// World radius.
        /// </summary>
        internal float WorldRadius()
        {
            Vector2 s = WorldScale();
            return radius * Mathf.Max(s.x, s.y);
        }

        internal override Vector2 HalfExtents()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }
    }
}
