/*
 * Replaces UnityEngine.Debug with wrappers that forward to Unity only while bShowDebug is true.
 * The filtered Log path goes through CheckDebug and splits long text into 200-character Unity log
 * entries. Every other wrapper (context logs, errors, warnings, line and ray drawing, Assert) is
 * skipped whenever FilterString is non-empty, so setting a filter silences them entirely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Debug
{
    public static string[]  FilterStrings;
    public static bool      bShowDebug      = true;
    public static string    FilterString    = string.Empty;
    static public bool      isDebugBuild	{ get; set; }

    /// <summary>
    /// Passes when no FilterString is set, or when filter exactly equals an element of
    /// FilterStrings; FilterStrings must be non-null once FilterString is non-empty, since
    /// Array.Find requires an array.
    /// </summary>
    static bool CheckDebug(string filter)
    {
        if (!bShowDebug)
            return false;

        if (string.IsNullOrEmpty(FilterString))
            return true;

        // Array.Find returns the matching element, so a match on an empty element still counts as
        // empty and fails; hence the one-argument Log, whose filter is empty, passes only while
        // FilterString is empty.
        if (!string.IsNullOrEmpty(Array.Find(FilterStrings, s => s.Equals(filter))))
            return true;

        return false;
    }

    public static void Log(string filter, object message)
    {
        if (CheckDebug(filter))
        {
            // The "log" label is applied after the check, so it affects only the printed prefix,
            // not filtering.
            if (string.IsNullOrEmpty(filter))
                filter = "log";

            string output = (filter + " : " + (message != null ? message.ToString() : "null"));

            do
            {
                // For example, a 450-character output is logged as chunks of 200, 200 and 50.
                if (output.Length > 200)
                {
                    UnityEngine.Debug.Log(output.Substring(0, 200));
                    output = output.Remove(0, 200);
                }
                else
                {
                    UnityEngine.Debug.Log(output);
                    // Remove(0) clears the string, which ends the loop after the last chunk.
                    output = output.Remove(0);
                }
            }
            while (output.Length > 0);
        }
    }

    public static void Log(object message)
    {
        Log(string.Empty, message);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.Log(message, context);
    }

    public static void LogError(object message)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.LogError(message, context);
    }

    public static void LogWarning(object message)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.LogWarning(message, context);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    public static void Assert(bool condition)
    {
        if (!bShowDebug || !string.IsNullOrEmpty(FilterString))
            return;

        // The thrown Exception carries no message.
        if (!condition)
            throw new System.Exception();
    }
}
