// Stand-in for the engine: the audio listener (only the global volume).

namespace UnityEngine
{
    /// <summary>
    /// Holds the global volume the game fades; nothing is heard.
    /// </summary>
    public static class AudioListener
    {
        public static float volume = 1;
    }
}
