/*
 * Holds one on/off switch for a type-bus callback, used by the enable-bound and destroy-bound
 * subscriber components. Setting a callback replaces the switch and registers the callback at
 * once.
 */
using System;
using UnityEngine;

namespace Sydelio.Common
{
    public class EventBusSubscriberBase : MonoBehaviour
    {
        protected Action<bool> subscribeCaller;

        public void SetSubscribeCaller<T>(Action<T> Action)
        {
            subscribeCaller = (active) =>
            {
                if (active)
                    Service<GenericEventBusObject>.Instance.Register(Action);
                else
                    Service<GenericEventBusObject>.Instance.UnRegister(Action);
            };
            // Registers here because Awake or OnEnable already ran inside AddComponent, when the
            // caller was still null. A previously set callback stays registered; only the new one
            // is toggled from now on.
            subscribeCaller.Invoke(true);
        }

        public void SetSubscribeCaller<T>(Action Action)
        {
            subscribeCaller = (active) =>
            {
                if (active)
                    Service<GenericEventBusObject>.Instance.Register<T>(Action);
                else
                    Service<GenericEventBusObject>.Instance.UnRegister<T>(Action);
            };
            subscribeCaller.Invoke(true);
        }
    }
}
