// Stand-in for the engine: Rect, a 2D rectangle value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A rectangle; only its width is read.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public float width;
    }
}
