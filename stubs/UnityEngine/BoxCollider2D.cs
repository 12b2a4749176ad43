// Stand-in for the engine: the 2D box collider.

namespace UnityEngine
{
    /// <summary>
    /// A box of size x lossy scale around the object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfExtents()
        {
            Vector2 s = WorldScale();
            return new Vector2(size.x * s.x / 2, size.y * s.y / 2);
        }
    }
}
