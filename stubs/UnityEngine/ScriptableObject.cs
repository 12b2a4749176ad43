// Stand-in for the engine: ScriptableObject, a data object outside the scene.
namespace UnityEngine
{
    /// <summary>
    /// A data object; made with new.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
