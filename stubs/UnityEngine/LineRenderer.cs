// Stand-in for the engine: a line renderer (nothing is drawn).

namespace UnityEngine
{
    /// <summary>
    /// Keeps the points the game sets.
    /// </summary>
    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }
    }
}
