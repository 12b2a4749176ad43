// Stand-in for the engine: an audio clip (a named placeholder with a length, no samples).

namespace UnityEngine
{
    /// <summary>
    /// A placeholder clip named after its role.
    /// </summary>
    public class AudioClip : Object
    {
        /// <summary>
        /// Stand-in only: a placeholder clip lasting length seconds.
        /// </summary>
        public AudioClip(string name, float length)
        {
            objectName = name;
            this.length = length;
        }

        public float length { get; }
    }
}
