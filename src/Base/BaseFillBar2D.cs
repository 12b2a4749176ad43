using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// A bar filled to percent (0..1): the Image on this object shows it.
    /// </summary>
    public class BaseFillBar2D : MonoBehaviour
    {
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
                GetComponent<Image>().fillAmount = _percent;
            }
        }
    }
}
