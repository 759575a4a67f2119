// Stand-in for the Firebase Analytics service: prints each event with its parameters and keeps
// them, with the user properties, for the tests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
        public override string ToString() => Name + "=" + Value;
    }

    public class LoggedEvent
    {
        public string Name;
        public Parameter[] Parameters;
        public object this[string parameter] => Parameters.FirstOrDefault(p => p.Name == parameter)?.Value;
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterLevel = "level";
        public const string EventLevelUp = "level_up";
        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add(new LoggedEvent { Name = name, Parameters = parameters });
            Debug.Log($"[analytics] {name} {string.Join(" ", parameters.Select(p => p.ToString()))}");
        }

        public static void SetUserProperty(string name, string property) => UserProperties[name] = property;
    }
}
