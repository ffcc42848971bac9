/*
 * Defines a global-namespace Debug class that replaces UnityEngine.Debug for code calling plain
 * Debug. Every log, warning, error, format and DrawRay method has an empty body, so those calls do
 * nothing. Break is the only method that forwards to Unity.
 */
using System;
using System.Diagnostics;
using Object = UnityEngine.Object;

public class Debug
{
    /// <summary>
    /// A const, so any reference to it is compiled in as false.
    /// </summary>
    public const bool LogEnabled = false;

    public static void Log(object message)
    {

    }

    public static void Log(object message, Object context)
    {
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarning(object message, Object context)
    {
    }

    public static void LogError(object message)
    {
    }

    public static void LogError(object message, Object context)
    {
    }

    public static void LogFormat(string format, params object[] args)
    {

    }

    public static void LogWarningFormat(string format, params object[] args)
    {
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
    }

    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color)
    {
    }

    public static void Break()
    {
        // Pauses the editor through Unity's own Debug class.
        UnityEngine.Debug.Break();
    }
}
