// Stand-in for the engine: the sprite renderer (nothing is drawn).

namespace UnityEngine
{
    /// <summary>
    /// Holds a sprite and a tint; bounds are the sprite's size times the lossy scale at the object's position.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;

        internal override Vector3 Size()
        {
            if (sprite == null)
            {
                return Vector3.zero;
            }
            // A sprite is 1 x 1 unit.
            Vector3 s = transform.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f);
        }
    }
}
