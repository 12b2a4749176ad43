// Stand-in for the engine: a sprite (a named blank placeholder, 1 x 1 world unit).

namespace UnityEngine
{
    /// <summary>
    /// A placeholder sprite named after its role.
    /// </summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Stand-in only: a blank placeholder sprite.
        /// </summary>
        public Sprite(string name)
        {
            objectName = name;
        }
    }
}
