using System.Collections;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Simple effects on the object this script is on, in scaled time so they stop while paused.
    /// </summary>
    public class BaseSimpleEffects2D : MonoBehaviour
    {
        public enum EffectType
        {
            flash
        }

        private bool running = false;

        /// <summary>
        /// The object's alpha before the effect, given back when it ends.
        /// </summary>
        private float alpha;

        /// <summary>
        /// Flashes the object times times, each flash taking duration seconds: its alpha goes
        /// down to nothing and back.
        /// </summary>
        public void StartEffect(EffectType type, int times, float duration)
        {
            Stop();
            if (gameObject.activeInHierarchy && times > 0 && duration > 0f)
            {
                running = true;
                alpha = gameObject.GetColor2DAlha();
                StartCoroutine(Flash(times, duration));
            }
        }

        private IEnumerator Flash(int times, float duration)
        {
            for (float elapsed = 0f; elapsed < times * duration; elapsed += Time.deltaTime)
            {
                gameObject.SetColor2DAlpha(alpha * Mathf.Abs(Mathf.Cos(elapsed / duration * Mathf.PI)));
                yield return null;
            }
            running = false;
            gameObject.SetColor2DAlpha(alpha);
        }

        /// <summary>
        /// Ends a running effect and gives the object back its alpha.
        /// </summary>
        public void Stop()
        {
            StopAllCoroutines();
            if (running)
            {
                running = false;
                gameObject.SetColor2DAlpha(alpha);
            }
        }
    }
}
