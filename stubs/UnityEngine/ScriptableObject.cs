// Stand-in for the engine: ScriptableObject, a data object outside the scene.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data object; made with CreateInstance or new.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
