// Stand-in for the engine: a canvas group (alpha and input flags for a UI subtree).

namespace UnityEngine
{
    /// <summary>
    /// Keeps the values the game sets.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
