// Stand-in for the engine: the UI canvas (the root the player's `show` lists).

namespace UnityEngine
{
    /// <summary>
    /// Marks the root of a UI tree.
    /// </summary>
    public class Canvas : Behaviour
    {
    }
}
