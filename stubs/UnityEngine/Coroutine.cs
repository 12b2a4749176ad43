// Stand-in for the engine: Coroutine, a running coroutine.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;

        /// <summary>Frame from which it may go on (the frame after the one it yielded in).</summary>
        internal int readyFrame;
        internal double untilScaled;
        internal double untilUnscaled;
        internal Coroutine waitFor;

        internal Coroutine()
        {
        }
    }
}
