using UnityEngine;

namespace Base
{
    /// <summary>
    /// Lazy singleton; the first instance to wake stays across scene loads and later copies are
    /// destroyed.
    /// </summary>
    public abstract class BaseSingleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
    {
        protected static T _instance;
        public static T instance
        {
            get
            {
                // Lookup order: cached field, then a scene search, then a new object named after
                // the type.
                if (_instance == null)
                {
                    // Try to find this type of object if it exists on scene
                    _instance = FindObjectOfType<T>();

                    // If still after search is null create the object to be !
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            // Whichever Awake runs first claims the slot; a getter call before any Awake may have
            // already found this same object, which then stays.
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Destroys the whole object, including other components on it.
                Destroy(gameObject);
            }
        }

    }
}
