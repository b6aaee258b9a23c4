using System;
using UnityEngine;
using System.Collections.Generic;

namespace Sydelio.Common
{
    /// <summary>
    /// Maps each event type to its callbacks, which are stored by the callback's hash code.
    /// </summary>
    sealed internal class GenericEventBusObject : Service<GenericEventBusObject>
    {
        private readonly Dictionary<System.Type, Dictionary<int, Action<object>>> observerDictionary = new Dictionary<System.Type, Dictionary<int, Action<object>>>();

        private GenericEventBusObject()
        {
        }

        public void Register<T>(Action<T> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            // Dispatch<T> passes a T or default(T), so this cast always matches the registered
            // type.
            Action<object> action = (_object) => eventCallback((T)_object);
            this.Register<T>(hashCode, action);
        }


        public void Register<T>(Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();

            Action<object> action = (_object) => eventCallback();
            this.Register<T>(hashCode, action);
        }

        public void UnRegister<T>(Action<T> eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode<T>(hashCode);
        }

        public void UnRegister<T>(Action eventCallback)
        {
            int hashCode = eventCallback.GetHashCode() ^ eventCallback.Method.GetHashCode();
            this.RemoveByHashCode<T>(hashCode);
        }

        private void Register<T>(int hashCode, Action<object> action)
        {
            var type = typeof(T);
            Dictionary<int, Action<object>> callbackDictionary;

            if (this.observerDictionary.TryGetValue(type, out callbackDictionary) == false)
            {
                callbackDictionary = new Dictionary<int, Action<object>>();
                observerDictionary[type] = callbackDictionary;
            }

            // A callback with the same hash code replaces the stored one, so registering the same
            // delegate twice still calls it once per dispatch.
            callbackDictionary[hashCode] = action;
        }

        private void RemoveByHashCode<T>(int hashCode)
        {
            var type = typeof(T);

            Dictionary<int, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(type, out callbackDictionary))
            {
                // Needs a delegate with the registered callback's hash code, not the wrapper
                // stored here.
                callbackDictionary.Remove(hashCode);
            }
        }

        public void Dispatch<T>(T action = default(T))
        {
            var type = typeof(T);
            Dictionary<int, Action<object>> callbackDictionary;
            if (observerDictionary.TryGetValue(type, out callbackDictionary))
            {
                // Registering another callback for this type from inside a callback changes this
                // dictionary mid-loop, and the enumerator throws.
                foreach (var item in callbackDictionary.Values)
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
