// Stand-in for the engine: the TextArea inspector attribute.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Edits a string field in a multi-line box in the inspector; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
    }
}
