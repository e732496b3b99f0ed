/*
 * Writes a message to the Unity console wrapped in rich-text cyan colour tags.
 */
using UnityEngine;

public static class Logger
{
    public static void LogCyan(object message)
    {
        Debug.Log($"<color=cyan>{message}</color>");
    }
}
