// Stand-in for the engine: RectTransform, the transform of a UI object.
namespace UnityEngine
{
    /// <summary>
    /// A Transform with a size; anchored position is the local position's x and y, the pivot the centre.
    /// </summary>
    public class RectTransform : Transform
    {
        internal Vector2 sizeDeltaField;

        public Vector2 sizeDelta
        {
            set { sizeDeltaField = value; }
        }

        public Vector2 anchoredPosition
        {
            set { localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
        }

        public Rect rect
        {
            get { return new Rect { width = sizeDeltaField.x }; }
        }
    }
}
