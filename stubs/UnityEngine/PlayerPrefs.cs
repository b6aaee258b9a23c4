// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/value preferences kept in the file
// <Application.persistentDataPath>/PlayerPrefs.json, read on first use (and again when the data folder changes)
// and written on every Set, so they survive a restart; not Unity's code.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file's content: one table per value type; a key lives in one table only.</summary>
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static readonly object gate = new object();
        static Store store;
        static string loadedPath;

        static Store Current()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (store == null || path != loadedPath)
            {
                store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                loadedPath = path;
            }
            return store;
        }

        static void Write()
        {
            string temp = loadedPath + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(store, Formatting.Indented));
            File.Move(temp, loadedPath, true);
        }

        static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            store.Ints.Remove(key);
            store.Floats.Remove(key);
            store.Strings.Remove(key);
            table[key] = value;
            // Writes the file on each Set, unlike Unity, which keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            Write();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate) return Current().Ints.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (gate) return Current().Floats.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (gate) return Current().Strings.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            lock (gate) Set(Current().Ints, key, value);
        }

        public static void SetFloat(string key, float value)
        {
            lock (gate) Set(Current().Floats, key, value);
        }

        public static void SetString(string key, string value)
        {
            lock (gate) Set(Current().Strings, key, value);
        }
    }
}
