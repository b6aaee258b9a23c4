using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Makes the one component of a MonoService. The type's MonoServicePath (or QMonoServicePath)
    /// names the object it goes on, e.g. "Services/Audio": the object Audio under the root Services,
    /// both made when missing. The root is kept across scene loads. A type without a path gets an
    /// object of its own name, also kept across scene loads.
    /// </summary>
    public static class MonoServiceCreator
    {
        /// <summary>
        /// Set by unit tests: each service then gets a plain new object, not kept across scene
        /// loads, and Dispose destroys it at once.
        /// </summary>
        public static bool IsUnitTestMode { get; set; }

        private static readonly Dictionary<string, GameObject> Roots = new Dictionary<string, GameObject>();

        public static T CreateMonoServiceSingleton<T>() where T : MonoBehaviour, IService
        {
            GameObject go;
            if (IsUnitTestMode)
            {
                go = new GameObject(typeof(T).Name);
            }
            else
            {
                var attribute = typeof(T).GetCustomAttribute<MonoServicePath>(true);
                var names = attribute != null
                    ? attribute.PathInHierarchy.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                    : new string[0];
                if (names.Length > 0)
                {
                    go = FindOrCreate(names);
                }
                else
                {
                    go = new GameObject(typeof(T).Name);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                }
            }

            T service = go.AddComponent<T>();
            service.OnServiceInit();
            return service;
        }

        private static GameObject FindOrCreate(string[] names)
        {
            GameObject root;
            // A destroyed root compares equal to null and is made again.
            if (!Roots.TryGetValue(names[0], out root) || root == null)
            {
                root = new GameObject(names[0]);
                UnityEngine.Object.DontDestroyOnLoad(root);
                Roots[names[0]] = root;
            }

            Transform current = root.transform;
            for (int i = 1; i < names.Length; i++)
            {
                Transform child = current.Find(names[i]);
                if (child == null)
                {
                    child = new GameObject(names[i]).transform;
                    child.SetParent(current, false);
                }
                current = child;
            }

            return current.gameObject;
        }
    }
}
