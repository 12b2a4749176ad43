// Stand-in for the engine: the SerializeField attribute.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Makes a private field serialized: Instantiate copies it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
