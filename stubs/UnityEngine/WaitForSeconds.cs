// Stand-in for the engine: WaitForSeconds, a coroutine wait in scaled time.
namespace UnityEngine
{
    /// <summary>
    /// Waits the given seconds of scaled time (never ends while the time scale is 0).
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
