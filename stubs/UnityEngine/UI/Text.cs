// Stand-in for the engine: a UI text label (the player's `show` prints it).

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the text the game sets.
    /// </summary>
    public class Text : Graphic
    {
        public string text = "";
    }
}
