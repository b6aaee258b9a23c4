using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    /// <summary>
    /// String-keyed bus. Keys compare by exact ordinal equality, so "Win" and "win" are separate
    /// events.
    /// </summary>
    sealed internal class StringEventBusObject : Service<StringEventBusObject>
    {
        private readonly Dictionary<String, Dictionary<int, Action<object>>> observerDictionary = new Dictionary<String, Dictionary<int, Action<object>>>();

        private StringEventBusObject()
        {
        }

        public void Register(String key, Action<object> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            Action<object> action = (_object) => eventCallback(_object);
            this.Register(key, hashCode, action);
        }

        public void Register(String key, Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            Action<object> action = (_object) => eventCallback();
            this.Register(key, hashCode, action);
        }

        public void UnRegister(String key, Action<object> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode(key, hashCode);
        }

        public void UnRegister(String key, Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode(key, hashCode);
        }

        private void Register(String key, int hashCode, Action<object> action)
        {
            Dictionary<int, Action<object>> callbackDictionary;

            // A null key makes TryGetValue throw ArgumentNullException, so keys must be non-null.
            if (this.observerDictionary.TryGetValue(key, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<int, Action<object>>();
                observerDictionary[key] = callbackDictionary;
            }

            // A callback with the same hash code replaces the stored one rather than adding a
            // second.
            callbackDictionary[hashCode] = action;
        }

        private void RemoveByHashCode(String key, int hashCode)
        {
            Dictionary<int, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                callbackDictionary.Remove(hashCode);
            }
        }

        public void Dispatch(String key, object obj = null)
        {
            Dictionary<int, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                // Adding a callback under this key from inside a callback changes the dictionary
                // mid-loop, and the enumerator throws.
                foreach (var item in callbackDictionary.Values)
                    item(obj);
            }
            else
            {
                // Warns only for keys that were never registered. A key emptied by UnRegister
                // dispatches to nobody without a warning.
                UnityEngine.Debug.LogWarningFormat("Unibus.Dispatch failed to send: (key:{0}, action:{1})", key, obj);
            }
        }
    }
}
