// Stand-in for the engine: the HideInInspector attribute.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Hides a field from the inspector; the field is still serialized (and copied by Instantiate).
    /// </summary>
    public sealed class HideInInspector : Attribute
    {
    }
}
