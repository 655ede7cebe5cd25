// Part of the stand-in for the Unity engine: its player loop. EngineLoop is not a Unity type; the host and the
// tests drive the player through it. It keeps the live scene (every GameObject made with `new` or Instantiate,
// until destroyed), sends the MonoBehaviour messages and runs a frame: pending Start, FixedUpdate, the physics
// contacts (Physics: OnTriggerEnter / OnCollisionEnter), Update, due
// invokes and coroutines, LateUpdate, end-of-frame coroutines, pending destroys, then a pending
// Application.LoadLevel (every root object not marked DontDestroyOnLoad is destroyed, Application.loadedLevelName
// is set and LevelLoaded is called). Time is virtual: each frame lasts FrameTime; while a WWW request is in flight
// a frame also waits up to FrameTime of real time for it, so virtual time does not race ahead of the network.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Virtual seconds per frame (Time.deltaTime at timeScale 1).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Folder that Resources.Load reads (Unity's Assets/Resources).</summary>
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>JSON file that keeps PlayerPrefs.</summary>
        public static string PrefsPath = "PlayerPrefs.json";

        /// <summary>Called after Application.LoadLevel has switched scene, with the level name.</summary>
        public static Action<string> LevelLoaded;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>Frames stepped so far (Time.frameCount).</summary>
        public static int FrameCount;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static string s_pendingLevel;

        #region Driving

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            FrameCount++;
            WWW.WaitForPending(FrameTime);
            Time.s_time += Time.deltaTime;
            StartPending();
            SendToStarted("FixedUpdate");
            Physics.SendContacts();
            SendToStarted("Update");
            Invokes.RunDue();
            Coroutines.RunDue();
            SendToStarted("LateUpdate");
            Coroutines.RunEndOfFrame();
            DestroyPending();
            LoadPendingLevel();
        }

        /// <summary>A player's tap on the screen: the left mouse button goes down and up in the next frame.</summary>
        public static void Tap()
        {
            Input.s_tapFrame = FrameCount + 1;
        }

        /// <summary>Steps until Application.Quit, `until()` returns true, or maxFrames; returns the frames run.</summary>
        public static int Run(int maxFrames, Func<bool> until = null)
        {
            int frames = 0;
            while (frames < maxFrames && !QuitRequested && (until == null || !until()))
            {
                Step();
                frames++;
            }
            return frames;
        }

        /// <summary>Destroys every object and clears the static state (scene, time, invokes, coroutines, prefs cache,
        /// Resources cache, quit flag, loaded level). FrameTime, ResourcesRoot, PrefsPath and LevelLoaded stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingDestroys.Clear();
            s_pendingLevel = null;
            Coroutines.Clear();
            Invokes.Clear();
            Physics.ClearContacts();
            FrameCount = 0;
            Input.s_tapFrame = -1;
            QuitRequested = false;
            Time.Reset();
            Application.s_loadedLevelName = "";
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            Camera.s_current = null;
        }

        #endregion

        #region Scene registry

        internal static void Register(GameObject go)
        {
            go.m_inScene = true;
            s_objects.Add(go);
        }

        // Puts a hierarchy made outside the scene (an Instantiate copy) into it and wakes it up.
        internal static void AddToScene(GameObject root)
        {
            AddHierarchy(root.transform);
            if (root.activeInHierarchy)
            {
                Activate(root.transform);
            }
        }

        private static void AddHierarchy(Transform t)
        {
            Register(t.m_gameObject);
            foreach (Component c in t.m_gameObject.m_components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null)
                {
                    s_behaviours.Add(b);
                }
            }
            foreach (Transform child in t.m_children)
            {
                AddHierarchy(child);
            }
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        // Active scene objects / components of that type, as Object.FindObjectsOfType sees them.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        #endregion

        #region Messages

        internal static void OnComponentAdded(Component c)
        {
            GameObject go = c.m_gameObject;
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b == null || !go.m_inScene)
            {
                return;
            }
            s_behaviours.Add(b);
            if (go.activeInHierarchy)
            {
                Wake(b);
            }
        }

        private static void Wake(MonoBehaviour b)
        {
            GameObject go = b.m_gameObject;
            if (b.m_destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.m_enabled && !b.m_onEnableSent && !b.m_destroyed && go.activeInHierarchy)
            {
                b.m_onEnableSent = true;
                Messages.Call(b, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour b)
        {
            if (b.m_onEnableSent)
            {
                b.m_onEnableSent = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.m_inScene)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go.transform);
            }
            else if (wasActive && !now)
            {
                Deactivate(go.transform);
            }
        }

        private static void Activate(Transform t)
        {
            GameObject go = t.m_gameObject;
            if (go.m_destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                Activate(child);
            }
        }

        // Called on a hierarchy that has just gone inactive (OnDisable only goes to scripts that had OnEnable).
        private static void Deactivate(Transform t)
        {
            GameObject go = t.m_gameObject;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && !b.m_destroyed)
                {
                    Sleep(b);
                    Coroutines.StopAll(b);
                    Invokes.Cancel(b, null);
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                Deactivate(child);
            }
        }

        // After SetActiveRecursively: wakes or puts to sleep the whole hierarchy as its flags now say.
        internal static void Refresh(GameObject go)
        {
            if (!go.m_inScene)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Activate(go.transform);
            }
            else
            {
                Deactivate(go.transform);
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if ((object)b == null || b.m_destroyed || (object)b.m_gameObject == null || !b.m_gameObject.m_inScene || !b.m_gameObject.activeInHierarchy || !b.m_awoken)
            {
                return;
            }
            if (b.m_enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        private static bool IsLive(MonoBehaviour b)
        {
            return !b.m_destroyed && b.m_enabled && b.m_gameObject.activeInHierarchy;
        }

        private static void StartPending()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in s_behaviours.ToArray())
                {
                    if (!b.m_started && b.m_awoken && IsLive(b))
                    {
                        b.m_started = true;
                        any = true;
                        Messages.Call(b, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_started && IsLive(b))
                {
                    Messages.Call(b, message);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            s_pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, delay)));
        }

        private static void DestroyPending()
        {
            foreach (KeyValuePair<Object, double> pending in s_pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.s_time + 1e-9)
                {
                    s_pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                if (go.m_inScene && go.activeInHierarchy)
                {
                    Deactivate(go.transform);
                }
                SendDestroy(go.transform);
                Transform parent = go.transform.m_parent;
                if ((object)parent != null)
                {
                    parent.m_children.Remove(go.transform);
                }
                MarkDestroyed(go.transform);
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    return;
                }
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null)
                {
                    Sleep(b);
                    Coroutines.StopAll(b);
                    Invokes.Cancel(b, null);
                    if (b.m_awoken)
                    {
                        Messages.Call(b, "OnDestroy");
                    }
                    s_behaviours.Remove(b);
                }
                if ((object)c.m_gameObject != null)
                {
                    c.m_gameObject.m_components.Remove(c);
                }
                c.m_destroyed = true;
                return;
            }
            obj.m_destroyed = true;
        }

        private static void SendDestroy(Transform t)
        {
            foreach (Component c in t.m_gameObject.m_components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && !b.m_destroyed)
                {
                    Coroutines.StopAll(b);
                    Invokes.Cancel(b, null);
                    if (b.m_awoken)
                    {
                        Messages.Call(b, "OnDestroy");
                    }
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                SendDestroy(child);
            }
        }

        private static void MarkDestroyed(Transform t)
        {
            GameObject go = t.m_gameObject;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null)
                {
                    s_behaviours.Remove(b);
                }
            }
            go.m_destroyed = true;
            s_objects.Remove(go);
            foreach (Transform child in t.m_children)
            {
                MarkDestroyed(child);
            }
        }

        #endregion

        #region Levels

        private static void LoadPendingLevel()
        {
            if (s_pendingLevel == null)
            {
                return;
            }
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            foreach (KeyValuePair<Object, double> pending in s_pendingDestroys.ToArray())
            {
                if (Object.IsNull(pending.Key))
                {
                    s_pendingDestroys.Remove(pending);
                }
            }
            Application.s_loadedLevelName = level;
            if (LevelLoaded != null)
            {
                LevelLoaded(level);
            }
        }

        #endregion
    }
}
