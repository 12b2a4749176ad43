// Stand-in for the engine: SceneManager, loading scenes that the game builds in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are builders registered by name. Loading one destroys every object not kept by
    /// DontDestroyOnLoad, runs the builder with messages held back, then sends Awake to every
    /// active script, then OnEnable. A load asked for during a frame happens at its end.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Stand-in only: names a scene and the code that builds it.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            Engine.LoadScene(sceneName);
        }
    }
}
