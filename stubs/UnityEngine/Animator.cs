// Stand-in for the engine: an animator (no animation runs).

namespace UnityEngine
{
    /// <summary>
    /// Accepts the integer parameters the game sets.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetInteger(string name, int value)
        {
        }
    }
}
