// Stand-in for the engine: editor gizmos (draws nothing).

namespace UnityEngine
{
    /// <summary>
    /// Accepts the gizmo calls the game makes and draws nothing.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
