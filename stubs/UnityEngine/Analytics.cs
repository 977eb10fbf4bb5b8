// Stand-in for Unity's analytics service: records each custom event and logs it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> recordedEvents =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>
        /// Here the event is only recorded and logged, with nothing returned; Unity's version
        /// returns an AnalyticsResult and sends the event to its service.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            recordedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));

            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in data)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}
