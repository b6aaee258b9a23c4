/*
 * Binds a type-bus callback to a MonoBehaviour's lifetime. It finds or adds a subscriber component
 * on the same GameObject and hands the callback to it. Disable-bound subscriptions toggle with
 * OnEnable and OnDisable, while destroy-bound ones last from Awake to OnDestroy. The overloads
 * differ only in callback shape: Action<T> receives the dispatched value, and Action just fires
 * for T.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    static public class MonoBehaviourExtension
    {
        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action<T> Action)
        {
            GetOrAddComponent<T, EvenBusDisableSubscriber>(mono, Action);
        }

        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action<T> Action)
        {
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, Action);
        }

        public static void BindUntilDisable<T>(this MonoBehaviour mono, Action Action)
        {
            GetOrAddComponent<T, EvenBusDisableSubscriber>(mono, Action);
        }

        public static void BindUntilDestroy<T>(this MonoBehaviour mono, Action Action)
        {
            GetOrAddComponent<T, EventBusDestroySubscriber>(mono, Action);
        }

        private static void GetOrAddComponent<T, S>(MonoBehaviour mono, Action<T> Action) where S : EventBusSubscriberBase
        {
            // Each subscriber kind is reused per GameObject, so a second bind replaces its switch,
            // and the earlier callback stays registered.
            var subscriber = mono.GetComponent<S>();
            if (null == subscriber)
            {
                subscriber = mono.gameObject.AddComponent<S>();
            }

            subscriber.SetSubscribeCaller(Action);
        }

        private static void GetOrAddComponent<T, S>(MonoBehaviour mono, Action Action) where S : EventBusSubscriberBase
        {
            var subscriber = mono.GetComponent<S>();
            if (null == subscriber)
            {
                subscriber = mono.gameObject.AddComponent<S>();
            }

            subscriber.SetSubscribeCaller<T>(Action);
        }
    }
}
