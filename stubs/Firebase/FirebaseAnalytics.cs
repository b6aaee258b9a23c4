// Stand-in for Google's Firebase Analytics plugin (namespace Firebase.Analytics); not Google's code.
// Nothing is sent anywhere: every event, screen and user property is written to the log.
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string Name;
        internal readonly string Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }

        public Parameter(string parameterName, double parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public static class FirebaseAnalytics
    {
        // The standard event and parameter names of Google Analytics for Firebase.
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventLevelEnd = "level_end";
        public const string EventLevelStart = "level_start";
        public const string EventLogin = "login";
        public const string EventSelectContent = "select_content";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";

        public const string ParameterCurrency = "currency";
        public const string ParameterItemCategory = "item_category";
        public const string ParameterItemName = "item_name";
        public const string ParameterItemVariant = "item_variant";
        public const string ParameterLevelName = "level_name";
        public const string ParameterLocation = "location";
        public const string ParameterQuantity = "quantity";
        public const string ParameterScore = "score";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        public static void LogEvent(string name)
        {
            Debug.Log("[analytics] " + name);
        }

        /// <summary>
        /// Event and parameter names are logged as given. The real SDK checks them (length, allowed
        /// characters, reserved prefixes) and drops events that break its rules.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[analytics] " + name + " {" + string.Join(", ", (object[])parameters) + "}");
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log("[analytics] screen " + screenName + (screenClass != null ? " (" + screenClass + ")" : string.Empty));
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("[analytics] user property " + name + "=" + property);
        }
    }
}
