using UnityEngine;

namespace Base
{
    /// <summary>
    /// Something that takes input, in an input group; BaseInputManager drops it once toRemove is set.
    /// </summary>
    public class BaseInputListener : MonoBehaviour
    {
        [HideInInspector]
        public bool toRemove = false;

        public int inputGroup = 0;

        /// <summary>
        /// True while the script is enabled on an active object.
        /// </summary>
        public virtual bool CanReceiveInput()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
