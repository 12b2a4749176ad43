using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// A number shown on a label: the Text set in label, or else the Text on this object.
    /// </summary>
    public class BaseCounterLabelUI : MonoBehaviour
    {
        public Text label;

        private int _count;

        public int count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                if (label == null)
                {
                    label = GetComponent<Text>();
                }
                label.text = value.ToString();
            }
        }
    }
}
