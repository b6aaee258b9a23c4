// Stand-in for Google's Firebase Remote Config plugin (namespace Firebase.RemoteConfig); not Google's code.
// No server is fetched from, so every value is the default the game set in code.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; }

        internal ConfigValue(string value)
        {
            StringValue = value;
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            Defaults.Clear();
            foreach (var pair in defaults)
            {
                Defaults[pair.Key] = pair.Value;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            object value;
            var text = Defaults.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
            Debug.Log("[remote-config] " + key + " = " + text + " (default, nothing fetched)");
            return new ConfigValue(text);
        }
    }
}
