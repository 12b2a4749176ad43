// Stand-in for the engine: WaitForSecondsRealtime, a coroutine wait in unscaled time.
namespace UnityEngine
{
    /// <summary>
    /// Waits the given seconds of unscaled time.
    /// </summary>
    public sealed class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }
}
