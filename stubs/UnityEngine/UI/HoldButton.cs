// Stand-in for the engine: a press-and-hold UI button, stand-in only (the engine wires this through
// pointer events); the player's `down NAME` / `up NAME` run onPress / onRelease.

using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button the player holds down (the HUD's left and right).
    /// </summary>
    public class HoldButton : MonoBehaviour
    {
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();
    }
}
