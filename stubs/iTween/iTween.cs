// Stand-in for iTween (Pixelplacement's free tween library): each tween is an iTween component on its object.
// Nothing is drawn, so no in-between frames are played: a "to" tween puts the object at its end value at once,
// a "from" tween or a shake leaves it where it is (its end), and when "delay" + "time" seconds have passed the
// callbacks named in the hash are sent ("onstart" first, then "onupdate" - for ValueTo with the end value "to" -
// and "oncomplete", each to its "...target" or the tweened object, with its "...params"), then the tween is removed.
// As in iTween, the hash keys are read case-insensitively and whole numbers are read as floats (except ValueTo's
// whole "from"/"to", see there).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly List<iTween> s_tweens = new List<iTween>();

    Hashtable m_args;
    string m_type;
    float m_wait;
    float m_elapsed;
    bool m_started;
    bool m_ignoreTimeScale;

    #region Hash and the tween starts

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }
        return hashTable;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        bool isLocal = IsLocal(args);
        Vector3 pos = isLocal ? target.transform.localPosition : target.transform.position;
        if (args.Contains("path"))
        {
            Vector3[] path = (Vector3[])args["path"];
            if (path.Length > 0)
            {
                pos = path[path.Length - 1];
            }
        }
        else if (args.Contains("position"))
        {
            pos = ToVector3(args["position"], isLocal);
        }
        else
        {
            pos = Override(pos, args);
        }
        if (isLocal)
        {
            target.transform.localPosition = pos;
        }
        else
        {
            target.transform.position = pos;
        }
        Launch(target, args, "move");
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "move");
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        Vector3 scale = target.transform.localScale;
        if (args.Contains("scale"))
        {
            scale = ToVector3(args["scale"], true);
        }
        else
        {
            scale = Override(scale, args);
        }
        target.transform.localScale = scale;
        Launch(target, args, "scale");
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "scale");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        bool isLocal = IsLocal(args);
        Vector3 angles = isLocal ? target.transform.localEulerAngles : target.transform.eulerAngles;
        if (args.Contains("rotation"))
        {
            object rotation = args["rotation"];
            Transform t = rotation as Transform;
            angles = t != null ? (isLocal ? t.localEulerAngles : t.eulerAngles) : (Vector3)rotation;
        }
        else
        {
            angles = Override(angles, args);
        }
        if (isLocal)
        {
            target.transform.localEulerAngles = angles;
        }
        else
        {
            target.transform.eulerAngles = angles;
        }
        Launch(target, args, "rotate");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "shake");
    }

    // The game's onupdate methods take an int where it passes whole numbers as "from" and "to"
    // (LabNumChange1(int), ChangeImg(int)) and a float otherwise, so whole numbers stay whole here.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        bool whole = args["from"] is int && args["to"] is int;
        object to = args["to"];
        args = CleanArgs(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        if (whole)
        {
            args["to"] = to;
        }
        Launch(target, args, "value");
    }

    #endregion

    #region Paths

    // The point at `percent` (0..1) along the path, the path's points taken as equally spaced.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path == null || path.Length == 0)
        {
            return Vector3.zero;
        }
        if (path.Length == 1)
        {
            return path[0];
        }
        float p = Math.Min(1f, Math.Max(0f, percent)) * (path.Length - 1);
        int i = Math.Min((int)p, path.Length - 2);
        float u = p - i;
        Vector3 a = path[i];
        Vector3 b = path[i + 1];
        return new Vector3(a.x + (b.x - a.x) * u, a.y + (b.y - a.y) * u, a.z + (b.z - a.z) * u);
    }

    // Puts the object at `percent` along the path (an empty path leaves it where it is).
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        if (path == null || path.Length == 0)
        {
            return;
        }
        target.transform.position = PointOnPath(path, percent);
    }

    #endregion

    #region Stop

    // Stops every tween.
    public static void Stop()
    {
        foreach (iTween tween in s_tweens.ToArray())
        {
            tween.Dispose();
        }
    }

    // Stops the tweens given this "name".
    public static void StopByName(string name)
    {
        foreach (iTween tween in s_tweens.ToArray())
        {
            if (tween.m_args["name"] as string == name)
            {
                tween.Dispose();
            }
        }
    }

    #endregion

    #region The running tween

    static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_args = args;
        tween.m_type = type;
        tween.m_wait = GetFloat(args, "delay", 0f) + GetFloat(args, "time", 1f);
        tween.m_ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
        s_tweens.Add(tween);
    }

    void Update()
    {
        if (m_args == null)
        {
            return;
        }
        if (!m_started)
        {
            m_started = true;
            CallBack("onstart", null);
        }
        m_elapsed += m_ignoreTimeScale ? EngineLoop.FrameTime : Time.deltaTime;
        if (m_elapsed < m_wait)
        {
            return;
        }
        Hashtable args = m_args;
        Dispose();
        CallBack("onupdate", m_type == "value" ? args["to"] : null, args);
        CallBack("oncomplete", null, args);
    }

    void OnDestroy()
    {
        s_tweens.Remove(this);
    }

    void Dispose()
    {
        s_tweens.Remove(this);
        m_args = null;
        Destroy(this);
    }

    void CallBack(string name, object value)
    {
        CallBack(name, value, m_args);
    }

    void CallBack(string name, object value, Hashtable args)
    {
        string method = args[name] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject receiver = args[name + "target"] as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        if (value == null)
        {
            value = args[name + "params"];
        }
        if (value == null)
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion

    #region Arguments

    // Keys in lower case, whole numbers and doubles as floats (as iTween reads its hashes).
    static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable cleaned = new Hashtable(args.Count);
        foreach (DictionaryEntry item in args)
        {
            object value = item.Value;
            if (value is int)
            {
                value = (float)(int)value;
            }
            else if (value is double)
            {
                value = (float)(double)value;
            }
            cleaned[item.Key.ToString().ToLower()] = value;
        }
        return cleaned;
    }

    static bool IsLocal(Hashtable args)
    {
        return args.Contains("islocal") && (bool)args["islocal"];
    }

    static float GetFloat(Hashtable args, string key, float defaultValue)
    {
        return args.Contains(key) ? (float)args[key] : defaultValue;
    }

    static Vector3 ToVector3(object value, bool isLocal)
    {
        Transform t = value as Transform;
        if (t != null)
        {
            return isLocal ? t.localPosition : t.position;
        }
        return (Vector3)value;
    }

    // The vector with its x, y, z replaced by those given in the hash.
    static Vector3 Override(Vector3 v, Hashtable args)
    {
        if (args.Contains("x"))
        {
            v.x = (float)args["x"];
        }
        if (args.Contains("y"))
        {
            v.y = (float)args["y"];
        }
        if (args.Contains("z"))
        {
            v.z = (float)args["z"];
        }
        return v;
    }

    #endregion
}
