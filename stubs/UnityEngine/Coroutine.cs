// Stand-in for Unity's coroutine scheduler and yield instructions (UnityEngine.Coroutine, YieldInstruction,
// WaitForSeconds, WaitForEndOfFrame, AsyncOperation). A coroutine runs to its first yield inside StartCoroutine,
// then EngineLoop resumes it: `yield return null` or a number -> next frame; WaitForSeconds -> after that much
// scaled virtual time; WaitForEndOfFrame -> at the end of the frame; WWW / AsyncOperation -> when isDone;
// a Coroutine -> when it has finished (at once if it already has); an IEnumerator -> runs it nested, then goes on.
// A coroutine stops when its behaviour is destroyed or its object deactivated; an exception in it is logged and
// ends it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal bool m_running;
        internal int m_resumeFrame;
        internal double m_resumeTime = -1;
        internal bool m_endOfFrame;
        internal object m_waitFor;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;

        public bool isDone
        {
            get { return m_isDone; }
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner.m_destroyed || (object)owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_methodName = methodName;
            c.m_stack.Push(routine);
            s_all.Add(c);
            Resume(c);
            return c;
        }

        // Runs the coroutine until its next yield and records what it waits for.
        internal static void Resume(Coroutine c)
        {
            if (c.m_done || c.m_running)
            {
                return;
            }
            c.m_running = true;
            c.m_endOfFrame = false;
            c.m_waitFor = null;
            c.m_resumeTime = -1;
            try
            {
                while (!c.m_done)
                {
                    IEnumerator top = c.m_stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Finish(c);
                        return;
                    }
                    if (c.m_done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        c.m_stack.Pop();
                        if (c.m_stack.Count == 0)
                        {
                            Finish(c);
                            return;
                        }
                        continue;
                    }
                    object current = top.Current;
                    IEnumerator nested = current as IEnumerator;
                    if (nested != null)
                    {
                        c.m_stack.Push(nested);
                        continue;
                    }
                    Coroutine finished = current as Coroutine;
                    if (finished != null && finished.m_done)
                    {
                        continue; // as Unity: a coroutine that has already finished is not waited for
                    }
                    Wait(c, current);
                    return;
                }
            }
            finally
            {
                c.m_running = false;
            }
        }

        private static void Wait(Coroutine c, object current)
        {
            c.m_resumeFrame = EngineLoop.FrameCount + 1;
            WaitForSeconds seconds = current as WaitForSeconds;
            if (seconds != null)
            {
                c.m_resumeTime = Time.s_time + seconds.m_Seconds;
                return;
            }
            if (current is WaitForEndOfFrame)
            {
                c.m_endOfFrame = true;
                return;
            }
            Coroutine other = current as Coroutine;
            if (other != null)
            {
                if (!other.m_done)
                {
                    c.m_waitFor = other;
                    other.m_waiters.Add(c);
                }
                return;
            }
            if (current is WWW || current is AsyncOperation)
            {
                c.m_waitFor = current;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_all.Remove(c);
            Coroutine[] waiters = c.m_waiters.ToArray();
            c.m_waiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_done && waiter.m_waitFor == (object)c)
                {
                    waiter.m_waitFor = null;
                    Resume(waiter);
                }
            }
        }

        private static bool IsDue(Coroutine c)
        {
            if (c.m_done || c.m_running || c.m_endOfFrame)
            {
                return false;
            }
            if (c.m_waitFor != null)
            {
                if (c.m_waitFor is Coroutine)
                {
                    return false;
                }
                WWW www = c.m_waitFor as WWW;
                if (www != null)
                {
                    return www.isDone;
                }
                return ((AsyncOperation)c.m_waitFor).isDone;
            }
            if (c.m_resumeTime >= 0)
            {
                return Time.s_time >= c.m_resumeTime;
            }
            return EngineLoop.FrameCount >= c.m_resumeFrame;
        }

        // The coroutine step of a frame (after Update).
        internal static void RunDue()
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if (IsDue(c))
                {
                    Resume(c);
                }
            }
        }

        // The end-of-frame step (WaitForEndOfFrame).
        internal static void RunEndOfFrame()
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if (!c.m_done && c.m_endOfFrame && !c.m_running)
                {
                    Resume(c);
                }
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (!c.m_done)
            {
                Finish(c);
            }
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if ((object)c.m_owner == (object)owner && c.m_methodName == methodName)
                {
                    Stop(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_all.ToArray())
            {
                if ((object)c.m_owner == (object)owner)
                {
                    Stop(c);
                }
            }
        }

        internal static void Clear()
        {
            s_all.Clear();
        }
    }
}
