// Stand-in for the engine: MonoBehaviour, the base of the game's scripts.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A script: gets its messages by name from the frame loop, runs coroutines and delayed calls.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken;

        [NonSerialized]
        internal bool enableSent;

        [NonSerialized]
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, value, true);
        }

        private Coroutine StartCoroutine(string methodName, object value, bool withValue)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, withValue, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanRunCoroutine())
            {
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        internal bool CanRunCoroutine()
        {
            if (owner == null || !owner.live || !owner.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        /// <summary>Stops every coroutine this script started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        /// <summary>Calls the method by name after delay seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this);
        }
    }
}
