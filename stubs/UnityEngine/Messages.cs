// Stand-in for the Unity engine's message dispatch: calls a script method by name through reflection (public or
// private, declared on the script's class or a base class), as Unity does for Awake/Update/..., SendMessage,
// BroadcastMessage, Invoke and StartCoroutine(string). Exceptions thrown by the called method are logged with
// Debug.LogException and do not reach the caller, as in Unity. TypeFinder looks a script type up by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The method `name` with `paramCount` parameters, most derived first; null when the class has none.
        internal static MethodInfo Find(Type type, string name, int paramCount)
        {
            (Type, string, int) key = (type, name, paramCount);
            MethodInfo found;
            lock (s_cache)
            {
                if (s_cache.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            lock (s_cache)
            {
                s_cache[key] = found;
            }
            return found;
        }

        // Calls a Unity message (no argument). A message that returns IEnumerator (`IEnumerator Start()`) runs as a
        // coroutine, as Unity does. Returns false when the script has no such method.
        internal static bool Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null)
            {
                return false;
            }
            object result = Invoke(m, target, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.m_destroyed)
            {
                Coroutines.Start(target, routine, null);
            }
            return true;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // For StartCoroutine(string[, value]).
        internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            object[] args = null;
            if (m != null && (value != null || Find(target.GetType(), name, 0) == null))
            {
                args = new object[] { value };
            }
            else
            {
                m = Find(target.GetType(), name, 0);
            }
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(m, target, args) as IEnumerator;
        }

        // A message method that returns IEnumerator runs as a coroutine, as Unity does.
        private static void StartIfRoutine(MonoBehaviour target, object result)
        {
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.m_destroyed)
            {
                Coroutines.Start(target, routine, null);
            }
        }

        // Calls `name` on every script of `go`; returns whether some script had it.
        private static bool SendTo(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b == null || b.m_destroyed)
                {
                    continue;
                }
                MethodInfo one = Find(b.GetType(), name, 1);
                MethodInfo none = Find(b.GetType(), name, 0);
                if (one != null && (hasValue || none == null))
                {
                    Type parameterType = one.GetParameters()[0].ParameterType;
                    object argument = value;
                    if (argument == null && parameterType.IsValueType)
                    {
                        argument = Activator.CreateInstance(parameterType);
                    }
                    if (argument != null && !parameterType.IsInstanceOfType(argument))
                    {
                        if (none == null)
                        {
                            Debug.LogError("SendMessage " + name + ": argument of type " + argument.GetType().Name + " does not fit " + b.GetType().Name + "." + name);
                            continue;
                        }
                        StartIfRoutine(b, Invoke(none, b, null));
                    }
                    else
                    {
                        StartIfRoutine(b, Invoke(one, b, new object[] { argument }));
                    }
                    received = true;
                }
                else if (none != null)
                {
                    StartIfRoutine(b, Invoke(none, b, null));
                    received = true;
                }
            }
            return received;
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = SendTo(go, name, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            List<GameObject> targets = new List<GameObject>();
            targets.Add(go);
            CollectActiveChildren(go.transform, targets);
            bool received = false;
            foreach (GameObject target in targets)
            {
                if (!target.m_destroyed && SendTo(target, name, value, hasValue))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + name + " has no receiver!");
            }
        }

        private static void CollectActiveChildren(Transform t, List<GameObject> targets)
        {
            foreach (Transform child in t.m_children)
            {
                if (child.m_gameObject.activeInHierarchy)
                {
                    targets.Add(child.m_gameObject);
                    CollectActiveChildren(child, targets);
                }
            }
        }
    }

    internal static class TypeFinder
    {
        private static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();

        // Unity has every script assembly loaded; here an assembly loads on first use, so load what the loaded ones reference.
        private static void LoadReferences()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    try
                    {
                        Assembly.Load(reference);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // A type by full name or, failing that, by simple name, in the loaded assemblies.
        internal static Type Find(string name)
        {
            lock (s_cache)
            {
                Type cached;
                if (s_cache.TryGetValue(name, out cached))
                {
                    return cached;
                }
            }
            LoadReferences();
            Type found = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = assembly.GetType(name, false);
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types;
                    }
                    foreach (Type t in types)
                    {
                        if (t != null && t.Name == name)
                        {
                            found = t;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
            }
            if (found != null)
            {
                lock (s_cache)
                {
                    s_cache[name] = found;
                }
            }
            return found;
        }
    }
}
