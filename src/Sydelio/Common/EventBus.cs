/*
 * Static entry point for three separate event buses, keyed by event type, by string and by int.
 * Each member forwards to the shared bus from Service<...>.Instance, so registrations live there,
 * not here. Registering an equal delegate again replaces its entry rather than adding a second
 * one. Unregistering needs a delegate equal to the one registered. Dispatching to a key that was
 * never registered logs a warning.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    public static class EventBus
    {
        #region GENERIC OBJECTS

        /// <summary>
        /// The callback receives the dispatched value, and the event key is the type T itself.
        /// </summary>
        public static void Register<T>(Action<T> eventCallback) => Service<GenericEventBusObject>.Instance.Register(eventCallback);
        public static void UnRegister<T>(Action<T> eventCallback) => Service<GenericEventBusObject>.Instance.UnRegister(eventCallback);
        public static void Dispatch<T>(T action) => Service<GenericEventBusObject>.Instance.Dispatch(action);

        /// <summary>
        /// Parameterless form under the same type key: it fires on every Dispatch of T and ignores
        /// the value.
        /// </summary>
        public static void Register<T>(Action eventCallback) => Service<GenericEventBusObject>.Instance.Register<T>(eventCallback);
        public static void UnRegister<T>(Action eventCallback) => Service<GenericEventBusObject>.Instance.UnRegister<T>(eventCallback);
        /// <summary>
        /// Sends default(T), so value-taking callbacks for T get null for reference types or a
        /// zeroed value for structs.
        /// </summary>
        public static void Dispatch<T>() => Service<GenericEventBusObject>.Instance.Dispatch<T>();

        #endregion

        #region STRING OBJECTS

        public static void Register(string key, Action<object> eventCallback) => Service<StringEventBusObject>.Instance.Register(key, eventCallback);
        public static void UnRegister(string key, Action<object> eventCallback) => Service<StringEventBusObject>.Instance.UnRegister(key, eventCallback);
        /// <summary>
        /// Reaches both callback forms registered under the key. Parameterless callbacks ignore
        /// value. Dispatch(key) has its own overload, or C# would pick Dispatch&lt;string&gt; (the type bus).
        /// </summary>
        public static void Dispatch(string key, object value = null) => Service<StringEventBusObject>.Instance.Dispatch(key, value);
        public static void Dispatch(string key) => Service<StringEventBusObject>.Instance.Dispatch(key, null);

        public static void Register(string key, Action eventCallback) => Service<StringEventBusObject>.Instance.Register(key, eventCallback);
        public static void UnRegister(string key, Action eventCallback) => Service<StringEventBusObject>.Instance.UnRegister(key, eventCallback);

        #endregion
        
        #region INT OBJECTS

        /// <summary>
        /// Int keys form a separate bus, so int key 1 and string key "1" never reach each other's
        /// callbacks.
        /// </summary>
        public static void Register(int key, Action<object> eventCallback) => Service<IntEventBusObject>.Instance.Register(key, eventCallback);
        public static void UnRegister(int key, Action<object> eventCallback) => Service<IntEventBusObject>.Instance.UnRegister(key, eventCallback);
        public static void Dispatch(int key, object value = null) => Service<IntEventBusObject>.Instance.Dispatch(key, value);
        public static void Dispatch(int key) => Service<IntEventBusObject>.Instance.Dispatch(key, null);

        public static void Register(int key, Action eventCallback) => Service<IntEventBusObject>.Instance.Register(key, eventCallback);
        public static void UnRegister(int key, Action eventCallback) => Service<IntEventBusObject>.Instance.UnRegister(key, eventCallback);

        #endregion
    }
}
