// Stand-in for the engine: SystemLanguage.
namespace UnityEngine
{
    /// <summary>
    /// The machine's language, as far as the game tells them apart.
    /// </summary>
    public enum SystemLanguage
    {
        English,
        Spanish
    }
}
