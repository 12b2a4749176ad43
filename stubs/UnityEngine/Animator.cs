// Stand-in for the engine: an animator (no animation runs; parameters are kept).

namespace UnityEngine
{
    /// <summary>
    /// Keeps the integer parameters the game sets.
    /// </summary>
    public class Animator : Behaviour
    {
        private System.Collections.Generic.Dictionary<string, int> integers = new System.Collections.Generic.Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }
}
