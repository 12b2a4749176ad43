// Stand-in for the engine: Debug, the console log.
namespace UnityEngine
{
    /// <summary>
    /// Log lines go to the player's output as `[log] text`.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Out.WriteLine("[log] " + message);
        }
    }
}
