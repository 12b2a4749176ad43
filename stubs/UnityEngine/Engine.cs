// Stand-in for the engine: the engine's inner loop (objects, messages, coroutines, frames, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's state and its frame loop: every GameObject, script messages by name, coroutines,
    /// delayed calls, end-of-frame destruction and scene loads.
    /// </summary>
    internal static class Engine
    {
        /// <summary>A call asked for by MonoBehaviour.Invoke, due at a scaled time.</summary>
        private sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool quitRequested;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<GameObject> toDestroy = new List<GameObject>();
        private static readonly Dictionary<(Type, string, bool, Type), MethodInfo> methods =
            new Dictionary<(Type, string, bool, Type), MethodInfo>();

        private static bool building;
        private static bool inFrame;
        private static int frame;
        private static string pendingScene;

        private const double Epsilon = 1e-5;

        // ----- messages -----

        /// <summary>
        /// The method a message, SendMessage or StartCoroutine(name) reaches: found by name along
        /// the class chain, private too; with a value, one taking it comes first, then one taking none.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withValue, object value)
        {
            Type valueType = value?.GetType();
            var key = (type, name, withValue, valueType);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            found = withValue ? Lookup(type, name, valueType, true) : null;
            found = found ?? Lookup(type, name, null, false);
            methods[key] = found;
            return found;
        }

        private static MethodInfo Lookup(Type type, string name, Type valueType, bool oneParameter)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (!oneParameter && ps.Length == 0)
                    {
                        return m;
                    }
                    if (oneParameter && ps.Length == 1 && (valueType == null
                        ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(valueType)))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        /// <summary>Calls a script's method; an exception is printed and the run goes on, as in the engine.</summary>
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, false, null);
            if (m != null)
            {
                Call(mb, m, null);
            }
        }

        internal static void Report(Exception e)
        {
            string where = e.StackTrace?.Split('\n')[0].Trim() ?? "";
            Player.Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        /// <summary>
        /// Brings the scripts on go and below it up to date with their object's state: Awake the
        /// first time the object is active in the scene, then OnEnable / OnDisable as the script is
        /// on or off; an inactive object's coroutines stop. Held back while a scene is being built.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            CollectScripts(go.transform, scripts);
            foreach (MonoBehaviour mb in scripts)
            {
                Apply(mb, false);
            }
        }

        private static void CollectScripts(Transform t, List<MonoBehaviour> into)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour mb)
                {
                    into.Add(mb);
                }
            }
            foreach (Transform child in t.children)
            {
                CollectScripts(child, into);
            }
        }

        private static bool On(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.owner != null && mb.owner.live && mb.owner.activeInHierarchy;
        }

        private static void Apply(MonoBehaviour mb, bool awakeOnly)
        {
            if (mb.destroyed)
            {
                return;
            }
            if (!On(mb))
            {
                StopCoroutines(mb, c => true);
            }
            if (building)
            {
                return;
            }
            if (On(mb) && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (awakeOnly)
            {
                return;
            }
            bool enable = On(mb) && mb.enabled && mb.awoken;
            if (enable && !mb.enableSent)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
            else if (!enable && mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>Every component of active live scene objects, root by root, parents before children.</summary>
        internal static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects)
            {
                if (go.transform.parentField == null && !go.template && !go.destroyed)
                {
                    CollectActive(go.transform, list);
                }
            }
            return list;
        }

        private static void CollectActive(Transform t, List<Component> into)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelfField)
            {
                return;
            }
            into.AddRange(go.components);
            foreach (Transform child in t.children)
            {
                CollectActive(child, into);
            }
        }

        private static List<MonoBehaviour> RunningScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in LiveComponents())
            {
                if (c is MonoBehaviour mb && mb.enabled && mb.awoken)
                {
                    list.Add(mb);
                }
            }
            return list;
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour mb in RunningScripts())
            {
                if (!mb.started && On(mb) && mb.enabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in RunningScripts())
            {
                if (mb.started && On(mb) && mb.enabled)
                {
                    Send(mb, message);
                }
            }
        }

        // ----- coroutines and delayed calls -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.CanRunCoroutine())
            {
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            object current;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
                current = c.routine.Current;
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e);
                return;
            }
            c.readyFrame = frame + 1;
            c.untilScaled = 0;
            c.untilUnscaled = 0;
            c.waitFor = null;
            if (current is WaitForSeconds w)
            {
                c.untilScaled = Time.scaledClock + w.seconds;
            }
            else if (current is WaitForSecondsRealtime r)
            {
                c.untilUnscaled = Time.unscaledClock + r.seconds;
            }
            else if (current is Coroutine inner)
            {
                c.waitFor = inner;
            }
        }

        private static bool Ready(Coroutine c)
        {
            return frame >= c.readyFrame
                && Time.scaledClock >= c.untilScaled - Epsilon
                && Time.unscaledClock >= c.untilUnscaled - Epsilon
                && (c.waitFor == null || c.waitFor.done);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && which(c))
                {
                    c.done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            invocations.Add(new Invocation { owner = owner, methodName = methodName, due = Time.scaledClock + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invocations.RemoveAll(i => i.owner == (object)owner);
        }

        private static void RunInvocations()
        {
            List<Invocation> due = invocations.FindAll(i => Time.scaledClock >= i.due - Epsilon);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation i in due)
            {
                if (invocations.Remove(i) && !i.owner.destroyed)
                {
                    Send(i.owner, i.methodName);
                }
            }
        }

        // ----- destruction and scenes -----

        internal static void DestroyLater(GameObject obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(GameObject go, bool messages)
        {
            if (go.destroyed)
            {
                return;
            }
            if (messages)
            {
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                CollectScripts(go.transform, scripts);
                foreach (MonoBehaviour mb in scripts)
                {
                    if (mb.enableSent && !mb.destroyed)
                    {
                        mb.enableSent = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            go.transform.Link(null);
            MarkDestroyed(go.transform);
        }

        private static void MarkDestroyed(Transform t)
        {
            foreach (Transform child in t.children)
            {
                MarkDestroyed(child);
            }
            GameObject go = t.gameObject;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                Forget(c);
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb);
            }
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            Player.Out.WriteLine("[scene] " + name);
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go, true);
                }
            }
            building = true;
            try
            {
                SceneManager.scenes[name]();
            }
            finally
            {
                building = false;
            }
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    CollectScripts(go.transform, scripts);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                Apply(mb, true);
            }
            foreach (MonoBehaviour mb in scripts)
            {
                Apply(mb, false);
            }
        }

        /// <summary>Runs code from outside the frame loop (a tapped button) as part of a frame's end.</summary>
        internal static void RunBetweenFrames(Action action)
        {
            inFrame = true;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                EndOfFrame();
            }
        }

        private static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                GameObject go = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(go, true);
            }
            inFrame = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // ----- the frame -----

        /// <summary>
        /// One frame: fixed steps of scaled time catch up (FixedUpdate, then physics), Start for new
        /// scripts, Update, due coroutines and delayed calls, then destruction and a pending scene load.
        /// </summary>
        internal static void Frame(float dt)
        {
            inFrame = true;
            frame++;
            Input.NextFrame();
            Time.frameDelta = dt;
            Time.unscaledClock += dt;
            Time.scaledClock += dt * Time.timeScale;
            try
            {
                while (Time.fixedClock + Time.FixedStep <= Time.scaledClock + Epsilon)
                {
                    Time.fixedClock += Time.FixedStep;
                    StartPending();
                    Time.inFixedStep = true;
                    try
                    {
                        Broadcast("FixedUpdate");
                        Physics2D.Simulate(Time.FixedStep);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
                StartPending();
                Broadcast("Update");
                RunCoroutines();
                RunInvocations();
            }
            finally
            {
                EndOfFrame();
            }
        }

        /// <summary>Forgets everything: objects (no messages), coroutines, calls, scenes, the clock.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go, false);
                }
            }
            objects.Clear();
            coroutines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            SceneManager.scenes.Clear();
            building = false;
            inFrame = false;
            frame = 0;
            pendingScene = null;
            quitRequested = false;
        }
    }
}
