/*
 * Keeps one PoolContainer per prefab, keyed by the prefab's instance ID, and creates it on the
 * first Allocate for that prefab. Recycling goes through the object's PoolBehaviour back to the
 * container that allocated it, so no prefab is needed. RecycleAll returns every allocated object
 * across all containers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sydelio.Common
{
    public class PoolGameObject
    {
        private Dictionary<int, PoolContainer> _containers = new Dictionary<int, PoolContainer>(32);

        /// <summary>
        /// Allocate new object clone from prefab if it does not exist in stack
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="rooTransform"></param>
        /// <returns></returns>
        public PoolBehaviour Allocate(GameObject prefab, Transform rooTransform)
        {
            PoolContainer poolContainer;
            int instanceId = prefab.GetInstanceID();
            // The root from the first call for a prefab fixes that container's root; later calls
            // for the same prefab ignore rooTransform.
            if (!_containers.TryGetValue(instanceId, out poolContainer))
            {
                poolContainer = PoolContainer.CreatePool(prefab, rooTransform);
                _containers[instanceId] = poolContainer;
            }

            return poolContainer.Allocate();
        }

        /// <summary>
        /// Recycle game object
        /// </summary>
        /// <param name="gameObject"></param>
        public void Recycle(GameObject gameObject)
        {
            // Every clone a container makes carries a PoolBehaviour, so objects without one are
            // only logged.
            PoolBehaviour pommel = gameObject.GetComponent<PoolBehaviour>();
            if (pommel == null)
            {
                Debug.LogWarning("Game object do not link any pool container", gameObject);
                return;
            }

            pommel.Recycle();
        }


        public void RecycleAll()
        {
            foreach (var pair in _containers)
            {
                pair.Value.RecycleAll();
            }
        }


        public IEnumerable<PoolBehaviour> GetAllocated(GameObject prefab)
        {
            PoolContainer poolContainer;
            int instanceId = prefab.GetInstanceID();
            if (_containers.TryGetValue(instanceId, out poolContainer))
            {
                // Returns the container's live list, not a copy. Callers that recycle while
                // looping over it need a copy first, as RecycleAll makes.
                return poolContainer.GetAllocates();
            }
            // An unknown prefab yields a shared empty sequence rather than null.
            return emptyPoolBehaviours;
        }

        public Dictionary<int, PoolContainer> Container()
        {
            return _containers;
        }


        private static PoolGameObject poolGameObject = new PoolGameObject();

        private static readonly IEnumerable<PoolBehaviour> emptyPoolBehaviours = Enumerable.Empty<PoolBehaviour>();
    }
}
