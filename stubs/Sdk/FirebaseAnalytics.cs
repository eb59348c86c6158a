// Stand-in for the Firebase Analytics SDK (Firebase.Analytics), only the members the game's
// scripts call (AnalyticManager). The analytics service is not rebuilt: nothing is sent anywhere;
// what the game logs is kept in the public static records below (a stand-in addition) and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public static class FirebaseAnalytics
    {
        // Stand-in record: one logged event with its parameters.
        public class LoggedEvent
        {
            public string Name { get; private set; }
            public List<Parameter> Parameters { get; private set; }

            public LoggedEvent(string name, IEnumerable<Parameter> parameters)
            {
                Name = name;
                Parameters = new List<Parameter>(parameters);
            }

            // The value of the named parameter, or null.
            public object this[string parameterName]
            {
                get
                {
                    Parameter parameter = Parameters.FirstOrDefault(p => p.Name == parameterName);
                    return parameter != null ? parameter.Value : null;
                }
            }

            public override string ToString()
            {
                return Parameters.Count == 0 ? Name : Name + " (" + string.Join(", ", Parameters) + ")";
            }
        }

        // Stand-in records, in the order they were sent.
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            LoggedEvent loggedEvent = new LoggedEvent(name, parameters ?? new Parameter[0]);
            Events.Add(loggedEvent);
            Console.WriteLine("[Firebase stand-in] event " + loggedEvent);
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
            Console.WriteLine("[Firebase stand-in] user property " + name + " = " + property);
        }

        // Stand-in hook: empties the records.
        public static void Clear()
        {
            Events.Clear();
            UserProperties.Clear();
        }
    }
}
