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
            this.name = name;
        }

        /// <summary>
        /// Local bounds: 1 x 1 unit around the pivot.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); }
        }
    }
}
