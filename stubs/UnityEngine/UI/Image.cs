// Stand-in for the engine: a UI image (the player's `show` prints its sprite and fill).

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds a sprite and how much of it is filled (1 = whole).
    /// </summary>
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
