// Stand-in for the engine: the 2D rigidbody (moved by its velocity each fixed step, no forces, no gravity).

namespace UnityEngine
{
    /// <summary>
    /// A body Physics2D.Simulate moves by velocity x step; colliders on its object or below it belong to it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }
}
