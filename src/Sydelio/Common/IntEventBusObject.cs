using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    /// <summary>
    /// Int-keyed bus. Each key maps to its callbacks, which are stored by the callback itself.
    /// </summary>
    sealed internal class IntEventBusObject : Service<IntEventBusObject>
    {
        private readonly Dictionary<int, Dictionary<Delegate, Action<object>>> observerDictionary = new Dictionary<int, Dictionary<Delegate, Action<object>>>();

        private IntEventBusObject()
        {
        }

        public void Register(int key, Action<object> eventCallback)
        {
            // Both callback forms are wrapped as Action<object> so they can share one dictionary
            // per key.
            Action<object> action = (_object) => eventCallback(_object);
            this.Register(key, eventCallback, action);
        }

        public void Register(int key, Action eventCallback)
        {
            Action<object> action = (_object) => eventCallback();
            this.Register(key, eventCallback, action);
        }

        public void UnRegister(int key, Action<object> eventCallback)
        {
            this.RemoveCallback(key, eventCallback);
        }

        public void UnRegister(int key, Action eventCallback)
        {
            this.RemoveCallback(key, eventCallback);
        }

        private void Register(int key, Delegate eventCallback, Action<object> action)
        {
            Dictionary<Delegate, Action<object>> callbackDictionary;

            if (this.observerDictionary.TryGetValue(key, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<Delegate, Action<object>>();
                observerDictionary[key] = callbackDictionary;
            }

            // An equal callback (same method, same target) replaces the stored one instead of
            // adding a second.
            callbackDictionary[eventCallback] = action;
        }

        private void RemoveCallback(int key, Delegate eventCallback)
        {
            Dictionary<Delegate, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                // Removes by equality, so any delegate with the registered callback's method and
                // target removes it.
                callbackDictionary.Remove(eventCallback);
            }
        }

        public void Dispatch(int key, object obj = null)
        {
            Dictionary<Delegate, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                // Loops over a copy, so a callback may register or unregister callbacks under this
                // key; the change holds from the next dispatch.
                foreach (var item in new List<Action<object>>(callbackDictionary.Values))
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
