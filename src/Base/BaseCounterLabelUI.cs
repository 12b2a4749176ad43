using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// A number shown on the Text of this object.
    /// </summary>
    public class BaseCounterLabelUI : MonoBehaviour
    {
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
                GetComponent<Text>().text = value.ToString();
            }
        }
    }
}
