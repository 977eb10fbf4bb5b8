/*
 * Static helper that writes to the Unity console only when the caller's isDebug flag is true.
 */
using UnityEngine;

public class Logger : MonoBehaviour
{
    public static void Log(bool isDebug, string text)
    {
        if (!isDebug)
            return;

        Debug.Log(text);
    }
}
