/*
 * A Debug class in the global namespace that code here uses in place of UnityEngine.Debug when it
 * writes Debug.Log, as MovieControl does. Every method forwards to Unity's logger only while
 * Enable is true.
 */
using UnityEngine;

public static class Debug
{
    /// <summary>
    /// Static and false by default, so all logging through this class is off until it is set.
    /// </summary>
    public static bool Enable;

    public  static void Log(object obj)
    {
        if (Enable)
        {
            UnityEngine.Debug.Log(obj);
        }
    }

    public static void LogError(object obj)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogError(obj);
        }
    }

    public static void LogError(object obj, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogError(obj,context);
        }
    }

    public static void LogWarning(object obj)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogWarning(obj);
        }
    }

    public static void LogWarning(object obj, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogWarning(obj,context);
        }
    }

    public static void LogException(System.Exception exception, Object context)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogException(exception,context);
        }
    }

    public static void LogException(System.Exception exception)
    {
        if (Enable)
        {
            UnityEngine.Debug.LogException(exception);
        }
    }
}
