// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK), only the members the game's scripts call
// (AnalyticManager). The GameAnalytics service is not rebuilt: nothing is sent; design events and
// the current custom dimensions are kept in public static records (a stand-in addition) and printed.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        // Stand-in record: one design event, with its value when it was given one.
        public class DesignEvent
        {
            public string EventName { get; private set; }
            public float? Value { get; private set; }

            public DesignEvent(string eventName, float? value)
            {
                EventName = eventName;
                Value = value;
            }

            public override string ToString()
            {
                return Value.HasValue ? EventName + " = " + Value.Value : EventName;
            }
        }

        public static readonly List<DesignEvent> DesignEvents = new List<DesignEvent>();
        public static string CustomDimension01 { get; private set; }
        public static string CustomDimension02 { get; private set; }
        public static string CustomDimension03 { get; private set; }

        public static void NewDesignEvent(string eventName)
        {
            AddDesignEvent(new DesignEvent(eventName, null));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            AddDesignEvent(new DesignEvent(eventName, eventValue));
        }

        public static void SetCustomDimension01(string customDimension)
        {
            CustomDimension01 = customDimension;
            Console.WriteLine("[GameAnalytics stand-in] custom dimension 01 = " + customDimension);
        }

        public static void SetCustomDimension02(string customDimension)
        {
            CustomDimension02 = customDimension;
            Console.WriteLine("[GameAnalytics stand-in] custom dimension 02 = " + customDimension);
        }

        public static void SetCustomDimension03(string customDimension)
        {
            CustomDimension03 = customDimension;
            Console.WriteLine("[GameAnalytics stand-in] custom dimension 03 = " + customDimension);
        }

        // Stand-in hook: empties the records.
        public static void Clear()
        {
            DesignEvents.Clear();
            CustomDimension01 = null;
            CustomDimension02 = null;
            CustomDimension03 = null;
        }

        private static void AddDesignEvent(DesignEvent designEvent)
        {
            DesignEvents.Add(designEvent);
            Console.WriteLine("[GameAnalytics stand-in] design event " + designEvent);
        }
    }
}
