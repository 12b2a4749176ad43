// Stand-in for the engine: a line renderer (nothing is drawn).

namespace UnityEngine
{
    /// <summary>
    /// Accepts the points the game sets.
    /// </summary>
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }
}
