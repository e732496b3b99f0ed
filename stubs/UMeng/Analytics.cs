// Stand-in for UMeng analytics (an analytics service): each event is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) { Debug.Log("UMeng event " + eventId); }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("UMeng event " + eventId + " " + string.Join(", ", attributes.Select(kv => kv.Key + "=" + kv.Value)));
        }
    }
}
