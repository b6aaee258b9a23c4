/*
 * Ties a type-bus subscription to enable state: OnEnable registers the stored callback and
 * OnDisable unregisters it.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class EvenBusDisableSubscriber : EventBusSubscriberBase
    {
        private void OnEnable()
        {
            subscribeCaller?.Invoke(true);
        }

        private void OnDisable()
        {
            subscribeCaller?.Invoke(false);
        }
    }
}
