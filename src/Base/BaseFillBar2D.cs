using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// A bar filled to percent (0..1): the Image set in bar, or else the Image on this object
    /// (added if it has none).
    /// </summary>
    public class BaseFillBar2D : MonoBehaviour
    {
        public Image bar;

        private float _percent;

        public float percent
        {
            get
            {
                return _percent;
            }
            set
            {
                _percent = Mathf.Clamp01(value);
                if (bar == null)
                {
                    bar = GetComponent<Image>();
                }
                if (bar == null)
                {
                    bar = gameObject.AddComponent<Image>();
                }
                bar.fillAmount = _percent;
            }
        }
    }
}
