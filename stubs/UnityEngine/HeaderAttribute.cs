// Stand-in for the engine: the Header inspector attribute.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An inspector heading over a field; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
