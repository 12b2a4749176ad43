using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Base
{
    /// <summary>
    /// Keeps the pause state and loads scenes after a wait.
    /// </summary>
    public abstract class BaseStateManager<T> : BaseSingleton<T> where T : BaseStateManager<T>
    {
        [HideInInspector]
        public bool paused = false;

        /// <summary>
        /// Pauses by the time scale: scaled time, fixed steps and scaled waits stop, real-time
        /// waits go on.
        /// </summary>
        public virtual void Pause(bool pause)
        {
            paused = pause;
            Time.timeScale = pause ? 0f : 1f;
        }

        /// <summary>
        /// Waits delay seconds, fades the fader in over fadeTime if fadeOut, loads the scene, then
        /// fades the fader out if fadeIn. Without a fader there is nothing to fade and the scene
        /// loads after the delay. With realTime the waits run while paused.
        /// </summary>
        public virtual void LoadScene(string sceneName, bool fadeOut, bool fadeIn, GameObject fader, float delay, float fadeTime, bool realTime)
        {
            StartCoroutine(LoadSceneCoroutine(sceneName, fadeOut, fadeIn, fader, delay, fadeTime, realTime));
        }

        protected virtual IEnumerator LoadSceneCoroutine(string sceneName, bool fadeOut, bool fadeIn, GameObject fader, float delay, float fadeTime, bool realTime)
        {
            yield return Wait(delay, realTime);
            if (fadeOut && fader != null)
            {
                // Kept so it still covers the screen once the scene is replaced.
                DontDestroyOnLoad(fader);
                BaseTransition2D.StartTransitionIn(fader, BaseTransition2D.Transition2DInType.fade, 0f, fadeTime);
                yield return Wait(fadeTime, realTime);
            }
            SceneManager.LoadScene(sceneName);
            if (fadeIn && fader != null)
            {
                BaseTransition2D.StartTransitionOut(fader, BaseTransition2D.Transition2DOutType.fade, 0f, fadeTime, false);
            }
        }

        private static object Wait(float seconds, bool realTime)
        {
            return realTime ? (object)new WaitForSecondsRealtime(seconds) : new WaitForSeconds(seconds);
        }
    }
}
