// Stand-in for the Facebook SDK for Unity (Facebook.Unity), only the member the game's scripts
// call (AnalyticManager: FB.LogAppEvent). Facebook's service is not rebuilt: nothing is sent; the
// app events are kept in a public static record (a stand-in addition) and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        // Stand-in record: one app event as it was logged.
        public class AppEvent
        {
            public string Name { get; private set; }
            public float? ValueToSum { get; private set; }
            public Dictionary<string, object> Parameters { get; private set; }

            public AppEvent(string name, float? valueToSum, Dictionary<string, object> parameters)
            {
                Name = name;
                ValueToSum = valueToSum;
                Parameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
            }

            public override string ToString()
            {
                string text = Name;
                if (ValueToSum.HasValue)
                {
                    text += " value " + ValueToSum.Value;
                }
                if (Parameters.Count > 0)
                {
                    text += " (" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + ")";
                }
                return text;
            }
        }

        public static readonly List<AppEvent> AppEvents = new List<AppEvent>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            AppEvent appEvent = new AppEvent(logEvent, valueToSum, parameters);
            AppEvents.Add(appEvent);
            Console.WriteLine("[Facebook stand-in] app event " + appEvent);
        }

        // Stand-in hook: empties the record.
        public static void Clear()
        {
            AppEvents.Clear();
        }
    }
}
