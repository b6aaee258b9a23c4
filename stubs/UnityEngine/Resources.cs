// Stand-in for Unity's UnityEngine.Resources: data assets kept as JSON (JsonUtility's format) in the folder
// Resources beside the program, <AppContext.BaseDirectory>/Resources/<name>.json; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// A new asset of that type (made as ScriptableObject.CreateInstance makes one, named after the file) with
        /// the fields the file gives; the same object on later loads of that name; null when there is no such file.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            lock (loaded)
            {
                if (loaded.TryGetValue(path, out var asset) && asset && systemTypeInstance.IsInstanceOfType(asset)) return asset;
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = Path.GetFileName(path);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                loaded[path] = asset;
                return asset;
            }
        }
    }
}
