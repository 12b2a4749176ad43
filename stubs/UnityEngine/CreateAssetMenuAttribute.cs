// Stand-in for the engine: the CreateAssetMenu attribute.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Lists a ScriptableObject type in the editor's create menu; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }

        public int order { get; set; }
    }
}
