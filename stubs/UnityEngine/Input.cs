// Stand-in for the engine: Input, the keyboard as the player types it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key state per frame: the player's key changes are seen from the next frame on.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> typed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> previous = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !current.Contains(key) && previous.Contains(key);
        }

        /// <summary>The player presses or releases a key.</summary>
        internal static void Set(KeyCode key, bool down)
        {
            if (down)
            {
                typed.Add(key);
            }
            else
            {
                typed.Remove(key);
            }
        }

        /// <summary>Called at the start of each frame.</summary>
        internal static void NextFrame()
        {
            previous.Clear();
            previous.UnionWith(current);
            current.Clear();
            current.UnionWith(typed);
        }

        internal static void Reset()
        {
            typed.Clear();
            current.Clear();
            previous.Clear();
        }
    }
}
