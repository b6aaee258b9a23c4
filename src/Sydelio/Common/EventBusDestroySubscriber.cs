/*
 * Ties a type-bus subscription to object lifetime: Awake registers the stored callback and
 * OnDestroy unregisters it.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class EventBusDestroySubscriber : EventBusSubscriberBase
    {
        private void Awake()
        {
            subscribeCaller?.Invoke(true);
        }

        private void OnDestroy()
        {
            subscribeCaller?.Invoke(false);
        }
    }
}
