// Stand-in for the engine: a UI button (the player's `tap NAME` runs its onClick).

using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A tappable button.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
