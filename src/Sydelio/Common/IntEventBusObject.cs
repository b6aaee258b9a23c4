using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    /// <summary>
    /// Int-keyed bus. Each key maps to its callbacks, which are stored by their hash code.
    /// </summary>
    sealed internal class IntEventBusObject : Service<IntEventBusObject>
    {
        private readonly Dictionary<int, Dictionary<int, Action<object>>> observerDictionary = new Dictionary<int, Dictionary<int, Action<object>>>();

        private IntEventBusObject()
        {
        }

        public void Register(int key, Action<object> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            // Both callback forms are wrapped as Action<object> so they can share one dictionary
            // per key.
            Action<object> action = (_object) => eventCallback(_object);
            this.Register(key, hashCode, action);
        }

        public void Register(int key, Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            Action<object> action = (_object) => eventCallback();
            this.Register(key, hashCode, action);
        }

        public void UnRegister(int key, Action<object> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode(key, hashCode);
        }

        public void UnRegister(int key, Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode(key, hashCode);
        }

        private void Register(int key, int hashCode, Action<object> action)
        {
            Dictionary<int, Action<object>> callbackDictionary;

            if (this.observerDictionary.TryGetValue(key, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<int, Action<object>>();
                observerDictionary[key] = callbackDictionary;
            }

            // A callback with the same hash code replaces the stored one instead of adding a
            // second.
            callbackDictionary[hashCode] = action;
        }

        private void RemoveByHashCode(int key, int hashCode)
        {
            Dictionary<int, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                // Removes by hash code, so any delegate with the registered callback's hash code
                // removes it.
                callbackDictionary.Remove(hashCode);
            }
        }

        public void Dispatch(int key, object obj = null)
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
                // stays silent.
                UnityEngine.Debug.LogWarningFormat("Unibus.Dispatch failed to send: (key:{0}, action:{1})", key, obj);
            }
        }
    }
}
