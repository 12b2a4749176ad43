// Stand-in for the engine: the base of the UI graphics (nothing is drawn).

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element with a tint colour.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
