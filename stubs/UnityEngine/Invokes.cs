// Stand-in for the Unity engine's Invoke / InvokeRepeating scheduler: calls a script's parameterless method by name
// after a delay in scaled virtual time, once or repeatedly, until cancelled or the behaviour is destroyed or its
// object deactivated.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour m_owner;
            internal string m_methodName;
            internal double m_time;
            internal float m_repeatRate;
            internal bool m_cancelled;
        }

        private static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            Entry e = new Entry();
            e.m_owner = owner;
            e.m_methodName = methodName;
            e.m_time = Time.s_time + time;
            e.m_repeatRate = repeatRate;
            s_entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_entries.ToArray())
            {
                if ((object)e.m_owner == (object)owner && (methodName == null || e.m_methodName == methodName))
                {
                    e.m_cancelled = true;
                    s_entries.Remove(e);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_entries)
            {
                if ((object)e.m_owner == (object)owner && !e.m_cancelled && (methodName == null || e.m_methodName == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        // The invoke step of a frame: calls every entry that is due.
        internal static void RunDue()
        {
            foreach (Entry e in s_entries.ToArray())
            {
                if (e.m_cancelled || Time.s_time < e.m_time)
                {
                    continue;
                }
                if (e.m_owner.m_destroyed)
                {
                    s_entries.Remove(e);
                    continue;
                }
                if (e.m_repeatRate > 0f)
                {
                    e.m_time += e.m_repeatRate;
                }
                else
                {
                    s_entries.Remove(e);
                }
                MethodInfo m = Messages.Find(e.m_owner.GetType(), e.m_methodName, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.m_owner.GetType().Name + "." + e.m_methodName + " couldn't be called.");
                    continue;
                }
                Messages.Invoke(m, e.m_owner, null);
            }
        }

        internal static void Clear()
        {
            s_entries.Clear();
        }
    }
}
