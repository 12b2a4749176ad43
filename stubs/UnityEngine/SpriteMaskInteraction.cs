// Stand-in for the engine: how a sprite renderer reacts to sprite masks.

namespace UnityEngine
{
    /// <summary>
    /// Kept as set; no mask is applied.
    /// </summary>
    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask
    }
}
