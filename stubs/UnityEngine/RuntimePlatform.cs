// Stand-in for the engine: RuntimePlatform.
namespace UnityEngine
{
    /// <summary>
    /// Where the game runs: the phone players, or the editor (the start's --editor).
    /// </summary>
    public enum RuntimePlatform
    {
        LinuxEditor,
        Android,
        IPhonePlayer
    }
}
