// Stand-in for the engine: a camera (nothing is rendered).

namespace UnityEngine
{
    /// <summary>
    /// Keeps the background colour the game sets.
    /// </summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
    }
}
