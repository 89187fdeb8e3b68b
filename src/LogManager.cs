/*
 * Passes game messages on to Debug.Log.
 */
using UnityEngine;

public static class LogManager
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
