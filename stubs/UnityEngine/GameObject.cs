// Stand-in for UnityEngine.GameObject (Unity engine): a named object with a Transform and a list of components,
// active flags, tag and layer. A GameObject made with `new` belongs to the scene (EngineLoop's registry); objects
// made by Resources.Load are templates in no scene (no Awake/Update) until Instantiate copies them into it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroyOnLoad;
        private string m_tag = "Untagged";
        private int m_layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public int layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.m_parent;
                return (object)parent == null || parent.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            EngineLoop.OnActiveChanged(this, was);
        }

        public void SetActiveRecursively(bool state)
        {
            SetSelfRecursively(m_transform, state);
            EngineLoop.Refresh(this);
        }

        private static void SetSelfRecursively(Transform t, bool state)
        {
            t.m_gameObject.m_activeSelf = state;
            foreach (Transform child in t.m_children)
            {
                SetSelfRecursively(child, state);
            }
        }

        #region Components

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T && !c.m_destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)FindInChildren(m_transform, typeof(T));
        }

        private static Component FindInChildren(Transform t, Type type)
        {
            if (!t.m_gameObject.activeInHierarchy)
            {
                return null;
            }
            Component c = t.m_gameObject.GetComponent(type);
            if ((object)c != null)
            {
                return c;
            }
            foreach (Transform child in t.m_children)
            {
                c = FindInChildren(child, type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(m_transform, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.m_gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.m_gameObject.m_components)
            {
                if (c is T && !c.m_destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in t.m_children)
            {
                CollectInChildren(child, includeInactive, result);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = TypeFinder.Find(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: script '" + className + "' not found");
                return null;
            }
            return AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent require = (RequireComponent)attribute;
                foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && (object)GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineLoop.OnComponentAdded(c);
            return c;
        }

        // Shortcut properties of Unity 4.
        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Messages.Broadcast(this, methodName, parameter, true, options);
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] parts = name.Split('/');
            bool absolute = name.StartsWith("/");
            int first = absolute ? 1 : 0;
            if (parts.Length <= first)
            {
                return null;
            }
            string rest = string.Join("/", parts, first + 1, parts.Length - first - 1);
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[first])
                {
                    continue;
                }
                if (absolute && (object)go.m_transform.m_parent != null)
                {
                    continue;
                }
                if (rest.Length == 0)
                {
                    return go;
                }
                Transform found = go.m_transform.Find(rest);
                if ((object)found != null && found.m_gameObject.activeInHierarchy)
                {
                    return found.m_gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        #endregion
    }
}
