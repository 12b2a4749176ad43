// Stand-in for the engine: YieldInstruction, what a coroutine yields to wait.
namespace UnityEngine
{
    /// <summary>
    /// Base of the waits a coroutine can yield.
    /// </summary>
    public class YieldInstruction
    {
    }
}
