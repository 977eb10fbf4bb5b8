/*
 * Sends two custom Unity Analytics events, a player level and a session length in seconds. Each
 * event carries a one-entry parameter dictionary, and the value is also logged to the console.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Обертка для аналитики.
/// </summary>
public class CustomAnalitics
{
    public static void RegisterPlayerLevel(int level)
    {
        string eventName = "PlayerLevel";

        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("Level", level);

        Analytics.CustomEvent(eventName, eventParams);

        Debug.Log("Registered level: " + level);
    }

    public static void RegisterSessionTime(int seconds)
    {
        string eventName = "Session time";

        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("time", seconds);

        Analytics.CustomEvent(eventName, eventParams);

        Debug.Log("Registered session time: " + seconds);
    }
}
