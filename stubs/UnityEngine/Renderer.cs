// Stand-in for the engine: the base of the renderers (nothing is drawn).

namespace UnityEngine
{
    /// <summary>
    /// Keeps the values the game sets; its bounds are a point at the object's position unless a
    /// renderer type gives a size.
    /// </summary>
    public class Renderer : Component
    {
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Size()); }
        }

        /// <summary>
        /// World size of what the renderer draws.
        /// </summary>
        internal virtual Vector3 Size()
        {
            return Vector3.zero;
        }
    }
}
