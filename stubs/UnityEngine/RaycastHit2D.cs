// Stand-in for the engine: one hit of a 2D cast.

namespace UnityEngine
{
    /// <summary>
    /// The collider met, the nearest point of it to the cast shape there, and the distance travelled.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }
}
