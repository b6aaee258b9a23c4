/*
 * String-keyed event bus behind EventBus's string overloads. Each key maps from the registered
 * callback to a wrapper taking object, so both callback shapes share one key and one dispatch.
 * Parameterless wrappers drop the value. Unregistering looks up the caller's delegate, not the
 * wrapper. A key with no entry logs a warning on dispatch. A key whose callbacks were all removed
 * stays in place and dispatches silently.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    sealed internal class StringEventBusObject : Service<StringEventBusObject>
    {
        private readonly Dictionary<String, Dictionary<Delegate, Action<object>>> observerDictionary = new Dictionary<String, Dictionary<Delegate, Action<object>>>();

        private StringEventBusObject()
        {
        }

        public void Register(String key, Action<object> eventCallback)
        {
            // The wrapper is a new closure on each call, so it cannot serve as the lookup key; the
            // original delegate does.
            Action<object> action = (_object) => eventCallback(_object);
            this.Register(key, eventCallback, action);
        }

        public void Register(String key, Action eventCallback)
        {
            Action<object> action = (_object) => eventCallback();
            this.Register(key, eventCallback, action);
        }

        public void UnRegister(String key, Action<object> eventCallback)
        {
            this.RemoveCallback(key, eventCallback);
        }

        public void UnRegister(String key, Action eventCallback)
        {
            this.RemoveCallback(key, eventCallback);
        }

        private void Register(String key, Delegate eventCallback, Action<object> action)
        {
            Dictionary<Delegate, Action<object>> callbackDictionary;

            // The inner dictionary is made on the first registration for a key and is kept even
            // after it becomes empty.
            if (this.observerDictionary.TryGetValue(key, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<Delegate, Action<object>>();
                observerDictionary[key] = callbackDictionary;
            }

            // An equal callback (same method, same target) replaces the stored one rather than
            // adding a second.
            callbackDictionary[eventCallback] = action;
        }

        private void RemoveCallback(String key, Delegate eventCallback)
        {
            Dictionary<Delegate, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(key, out callbackDictionary))
            {
                // Removing an absent callback does nothing, and so does an unknown key.
                callbackDictionary.Remove(eventCallback);
            }
        }

        public void Dispatch(String key, object obj = null)
        {
            // A null key throws ArgumentNullException from the dictionary lookup.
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
                UnityEngine.Debug.LogWarningFormat("Unibus.Dispatch failed to send: (key:{0}, action:{1})", key, obj);
            }
        }
    }
}
