// Stand-in for the engine: Rect, a 2D rectangle value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A rectangle from its corner x, y and its width and height.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
