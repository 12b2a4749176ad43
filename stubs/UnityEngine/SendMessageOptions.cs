// Stand-in for the engine: SendMessageOptions.
namespace UnityEngine
{
    /// <summary>
    /// Whether SendMessage reports a missing receiver.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
