// Stand-in for the engine: a trail renderer (nothing is drawn).

namespace UnityEngine
{
    /// <summary>
    /// A trail with no points to keep.
    /// </summary>
    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }
}
