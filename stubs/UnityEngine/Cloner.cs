// Stand-in for Unity's Object.Instantiate copy: copies a GameObject (or the object of a Component) with its children
// and their components. As Unity does, each script copy is made fresh (constructor and field initializers) and then
// gets the original's serialized fields (public or [SerializeField], not [NonSerialized]): arrays and lists are
// copied, [Serializable] class values copied deeply, and references to objects inside the copied hierarchy are
// pointed at their copies. Components of the engine and library stand-ins (not game scripts) are copied field by
// field (MemberwiseClone) with the same remapping. The copy is put into the scene and woken (Awake/OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly HashSet<string> s_standInAssemblies = new HashSet<string> { "UnityEngine", "NGUI", "iTween", "Tencent" };

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
            {
                sourceRoot = sourceComponent.m_gameObject;
            }
            if ((object)sourceRoot == null)
            {
                // ScriptableObject or another plain engine object: a field copy.
                Object copy = (Object)CopyScript(original, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObjects(sourceRoot.transform, null, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                if ((object)from != null && !(from is Transform))
                {
                    FillFields(from, pair.Value, from.GetType(), map);
                }
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            EngineLoop.AddToScene(root);
            if ((object)sourceComponent != null)
            {
                return (Object)map[sourceComponent];
            }
            return root;
        }

        // Makes the objects, transforms and blank component copies of the hierarchy (fields filled later).
        private static GameObject CopyObjects(Transform source, Transform parent, Dictionary<object, object> map)
        {
            GameObject from = source.m_gameObject;
            GameObject to = new GameObject(from.name, false);
            to.tag = from.tag;
            to.layer = from.layer;
            to.m_activeSelf = from.m_activeSelf;
            map[from] = to;
            map[source] = to.m_transform;
            to.m_transform.m_localPosition = source.m_localPosition;
            to.m_transform.m_localRotation = source.m_localRotation;
            to.m_transform.m_localScale = source.m_localScale;
            if ((object)parent != null)
            {
                to.m_transform.m_parent = parent;
                parent.m_children.Add(to.m_transform);
            }
            foreach (Component c in from.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = NewInstance(c);
                copy.m_gameObject = to;
                copy.m_destroyed = false;
                Behaviour behaviourCopy = copy as Behaviour;
                if ((object)behaviourCopy != null)
                {
                    behaviourCopy.m_enabled = ((Behaviour)c).m_enabled;
                }
                MonoBehaviour script = copy as MonoBehaviour;
                if ((object)script != null)
                {
                    script.m_awoken = false;
                    script.m_started = false;
                    script.m_onEnableSent = false;
                }
                to.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_children)
            {
                if (!child.m_destroyed)
                {
                    CopyObjects(child, to.m_transform, map);
                }
            }
            return to;
        }

        private static Component NewInstance(Component original)
        {
            Type type = original.GetType();
            if (!IsStandIn(type))
            {
                try
                {
                    return (Component)Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                }
            }
            return (Component)original.CloneShallow();
        }

        private static bool IsStandIn(Type type)
        {
            return s_standInAssemblies.Contains(type.Assembly.GetName().Name);
        }

        private static object CopyScript(object original, Dictionary<object, object> map)
        {
            Type type = original.GetType();
            object copy;
            try
            {
                copy = Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                copy = ((Object)original).CloneShallow();
            }
            FillFields(original, copy, type, map);
            return copy;
        }

        // Copies the fields of `from` into `to`, declared on `type` and its bases below the engine's own base classes.
        private static void FillFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(ScriptableObject))
                {
                    break;
                }
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsInitOnly && !standIn)
                    {
                        continue;
                    }
                    if (!standIn && !IsSerialized(f))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map, standIn, 0));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.Assembly == typeof(Object).Assembly && type.IsValueType)
            {
                return true;
            }
            return type.IsSerializable && !type.IsAbstract && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                && !type.IsInterface && type.Namespace != "System" && (type.Namespace == null || !type.Namespace.StartsWith("System."));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool shallow, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if ((object)unityObject != null)
            {
                object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                {
                    return mapped;
                }
                return value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return value;
                }
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, shallow, depth), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, shallow, depth));
                }
                return list;
            }
            if (shallow || depth >= MaxDepth || !IsSerializableType(type))
            {
                return value;
            }
            object deep;
            try
            {
                deep = Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                return value;
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(deep, CopyValue(f.GetValue(value), map, false, depth + 1));
                    }
                }
            }
            return deep;
        }
    }
}
