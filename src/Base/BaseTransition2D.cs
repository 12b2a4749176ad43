using System.Collections;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The script that fades an object in or out, added to the object on its first transition.
    /// Transitions run in unscaled time, so they go on while the game is paused.
    /// </summary>
    public partial class BaseTransition2D : MonoBehaviour
    {
        [HideInInspector]
        public float transitionOutWait;

        [HideInInspector]
        public float transitionOutTime;

        [HideInInspector]
        public bool onTransitionIn;

        [HideInInspector]
        public bool onTransitionOut;

        /// <summary>
        /// The alpha the object shows when fully in: the one it had before its first transition.
        /// </summary>
        [HideInInspector]
        public float alpha;

        private static BaseTransition2D Get(GameObject go)
        {
            BaseTransition2D t = go.GetComponent<BaseTransition2D>();
            if (t == null)
            {
                t = go.AddComponent<BaseTransition2D>();
                t.alpha = go.GetColor2DAlha();
            }
            t.StopAllCoroutines();
            t.onTransitionIn = false;
            t.onTransitionOut = false;
            return t;
        }

        /// <summary>
        /// Activates the object and, after wait seconds, fades it in over time seconds, from
        /// nothing if it was inactive or from its current alpha if caught mid-fade.
        /// </summary>
        public static BaseTransition2D StartTransitionIn(GameObject go, Transition2DInType type, float wait, float time)
        {
            BaseTransition2D t = Get(go);
            if (!go.activeSelf)
            {
                go.SetColor2DAlpha(0f);
                go.SetActive(true);
            }
            if (go.activeInHierarchy)
            {
                t.onTransitionIn = true;
                t.StartCoroutine(t.Fade(wait, time, t.alpha, false));
            }
            else
            {
                // Under an inactive parent no fade can run: it is shown as it ends.
                go.SetColor2DAlpha(t.alpha);
            }
            return t;
        }

        /// <summary>
        /// After wait seconds fades the object out over time seconds, then deactivates it, or
        /// destroys it if destroyOnEnd.
        /// </summary>
        public static BaseTransition2D StartTransitionOut(GameObject go, Transition2DOutType type, float wait, float time, bool destroyOnEnd)
        {
            BaseTransition2D t = Get(go);
            t.transitionOutWait = wait;
            t.transitionOutTime = time;
            if (go.activeInHierarchy)
            {
                t.onTransitionOut = true;
                t.StartCoroutine(t.Fade(wait, time, 0f, destroyOnEnd));
            }
            else
            {
                t.End(destroyOnEnd);
            }
            return t;
        }

        private IEnumerator Fade(float wait, float time, float to, bool destroyOnEnd)
        {
            if (wait > 0f)
            {
                yield return new WaitForSecondsRealtime(wait);
            }
            float from = gameObject.GetColor2DAlha();
            for (float elapsed = 0f; elapsed < time; elapsed += Time.unscaledDeltaTime)
            {
                gameObject.SetColor2DAlpha(Mathf.Lerp(from, to, elapsed / time));
                yield return null;
            }
            gameObject.SetColor2DAlpha(to);
            onTransitionIn = false;
            if (onTransitionOut)
            {
                End(destroyOnEnd);
            }
        }

        /// <summary>
        /// Ends a fade out: the object goes inactive with its alpha back for the next time it shows.
        /// </summary>
        private void End(bool destroyOnEnd)
        {
            onTransitionOut = false;
            gameObject.SetActive(false);
            gameObject.SetColor2DAlpha(alpha);
            if (destroyOnEnd)
            {
                Destroy(gameObject);
            }
        }
    }
}
