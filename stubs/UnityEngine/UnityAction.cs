// Stand-in for the engine: UnityAction, a callback with no arguments.
namespace UnityEngine.Events
{
    /// <summary>
    /// A listener of a UnityEvent.
    /// </summary>
    public delegate void UnityAction();
}
