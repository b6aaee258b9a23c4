using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    /// <summary>
    /// Maps each event type to its callbacks, which are stored by the callback itself.
    /// </summary>
    sealed internal class GenericEventBusObject : Service<GenericEventBusObject>
    {
        private readonly Dictionary<System.Type, Dictionary<Delegate, Action<object>>> observerDictionary = new Dictionary<System.Type, Dictionary<Delegate, Action<object>>>();

        private GenericEventBusObject()
        {
        }

        public void Register<T>(Action<T> eventCallback)
        {
            // Dispatch<T> passes a T or default(T), so this cast always matches the registered
            // type.
            Action<object> action = (_object) => eventCallback((T)_object);
            this.Register<T>(eventCallback, action);
        }


        public void Register<T>(Action eventCallback)
        {
            Action<object> action = (_object) => eventCallback();
            this.Register<T>(eventCallback, action);
        }

        public void UnRegister<T>(Action<T> eventCallback)
        {
            this.RemoveCallback<T>(eventCallback);
        }

        public void UnRegister<T>(Action eventCallback)
        {
            this.RemoveCallback<T>(eventCallback);
        }

        private void Register<T>(Delegate eventCallback, Action<object> action)
        {
            var type = typeof(T);
            Dictionary<Delegate, Action<object>> callbackDictionary;

            if (this.observerDictionary.TryGetValue(type, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<Delegate, Action<object>>();
                observerDictionary[type] = callbackDictionary;
            }

            // An equal callback (same method, same target) replaces the stored one, so registering
            // the same delegate twice still calls it once per dispatch.
            callbackDictionary[eventCallback] = action;
        }

        private void RemoveCallback<T>(Delegate eventCallback)
        {
            var type = typeof(T);

            Dictionary<Delegate, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(type, out callbackDictionary))
            {
                // Needs a delegate equal to the registered callback, not the wrapper stored
                // here.
                callbackDictionary.Remove(eventCallback);
            }
        }

        public void Dispatch<T>(T action = default(T))
        {
            var type = typeof(T);
            Dictionary<Delegate, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(type, out callbackDictionary))
            {
                // Loops over a copy, so a callback may register or unregister callbacks for this
                // type; the change holds from the next dispatch.
                foreach (var item in new List<Action<object>>(callbackDictionary.Values))
                    item(action);
            }
            else
            {
                // Warns only for types that were never registered. A type whose callbacks were all
                // removed dispatches to nobody without a warning.
                UnityEngine.Debug.LogWarningFormat("Unibus.Dispatch failed to send: (key:{0}, action:{1})", type, action);
            }
        }
    }
}
