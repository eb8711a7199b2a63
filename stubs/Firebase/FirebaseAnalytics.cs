// Stand-in for Firebase Analytics (Firebase.Analytics): each logged event is one line on the log,
// its name followed by its parameters as name=value.
namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventPurchase = "purchase";
        public const string ParameterItemId = "item_id";
        public const string ParameterValue = "value";

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Write(name, parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Write(name, parameterName + "=" + parameterValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Write(name, parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Write(name, string.Join(" ", parameters.Select(p => p.Name + "=" + p.Value)));
        }

        private static void Write(string name, string parameters)
        {
            // Events only reach the Unity log here; nothing is uploaded, as Firebase would do.
            UnityEngine.Debug.Log("[analytics] " + name + (parameters.Length > 0 ? " " + parameters : string.Empty));
        }
    }
}
