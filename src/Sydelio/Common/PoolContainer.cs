using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sydelio.Common
{
    //https://docs.microsoft.com/en-us/dotnet/api/system.buffers.arraypool-1
    public sealed class PoolContainer
    {
        [SerializeField]
        private Transform _rootTransform;

        /// <summary>
        /// The prefab that is being pooled
        /// </summary> 
        private GameObject _prefab;

        private Vector3 _cachedLocalScale;

        /// <summary>
        /// The stack used for instances that were previously allocated but have been recycled
        /// </summary>
        private readonly Stack<System.Collections.Generic.LinkedListNode<PoolBehaviour>> _recycles = new Stack<System.Collections.Generic.LinkedListNode<PoolBehaviour>>(32);

        /// <summary>
        /// Prevents same object is recycled more than one time
        /// </summary>
        private readonly HashSet<int> _recycleIds = new HashSet<int>();

        /// <summary>
        /// List to keep track of all instances that are currently allocated
        /// </summary>
        private readonly System.Collections.Generic.LinkedList<PoolBehaviour> _allocates = new System.Collections.Generic.LinkedList<PoolBehaviour>();

        /// <summary>
        /// Initialize a new instance of ObjectPool
        /// </summary>
        /// <param name="prefab">The prefab that will be pooled</param>
        /// <param name="rootTransform">Rooter item</param>
        private PoolContainer(GameObject prefab, Transform rootTransform)
        {
            _rootTransform = rootTransform;

            // Every clone needs a PoolBehaviour. When the prefab lacks one, a hidden scene copy with
            // the component added becomes the template, and the passed prefab stays untouched.
            PoolBehaviour pommel = prefab.GetComponent<PoolBehaviour>();
            //pools work with pommel
            if (pommel == null)
            {
                //add <PoolBehaviour> to prefab if it does not derive from <PoolBehaviour>
                _prefab = GameObject.Instantiate(prefab);
                _prefab.AddComponent<PoolBehaviour>();
                _prefab.SetActive(false);
            }
            else
            {
                _prefab = prefab;
            }
            // Read from the passed prefab. Every Allocate resets instances to this scale, which
            // undoes scale changes made while they were in use.
            _cachedLocalScale = prefab.transform.localScale;
        }

        private void Warmup(int capacity)
        {
            // Tops up to capacity, counting both idle and handed-out objects. Capacity 10 with 3
            // recycled and 2 allocated creates 5, and nothing is created once the sum reaches
            // capacity.
            int count = capacity - RecycleCount() - AllocatesCount();
            for (int i = 0; i < count; ++i)
            {
                Allocate();
            }
        }

        //the only method used to get into the pool
        public PoolBehaviour Allocate()
        {
            // Reuses the most recently recycled instance first.
            System.Collections.Generic.LinkedListNode<PoolBehaviour> node = _recycles.Count > 0
                ? _recycles.Pop()
                : new System.Collections.Generic.LinkedListNode<PoolBehaviour>(GameObject.Instantiate(_prefab, _rootTransform).GetComponent<PoolBehaviour>());

            node.Value.PoolContainer = this;
            // Rebound on every allocation, because Recycle finds the list node through this field.
            node.Value.node = node;

            var transform = node.Value.transform;
            if (_rootTransform != null && transform.parent != _rootTransform)
            {
                transform.SetParent(_rootTransform, false);
            }

            transform.localScale = _cachedLocalScale;

            // Clearing the ID lets this instance be recycled again.
            _recycleIds.Remove(node.Value.GetInstanceID());
            _allocates.AddLast(node);
            // Activated last so that OnEnable handlers see the final parent and scale.
            transform.gameObject.SetActive(true);

            return node.Value;
        }

        public void Recycle(PoolBehaviour obj)
        {
            if (obj != null)
            {
                int instanceId = obj.GetInstanceID();
                // Instance IDs block a second recycle, which would push the same node twice and
                // hand one object out to two callers.
                if (!_recycleIds.Add(instanceId))
                {
                    Debug.LogWarning("Object already was recycled", obj.transform.gameObject);
                    return;
                }

                Transform trans = obj.transform;
                // Deactivated before reparenting. SetParent keeps the world position, and with no
                // root the object moves to the scene root.
                trans.gameObject.SetActive(false);
                if (trans.parent != _rootTransform)
                    trans.SetParent(_rootTransform, true);

                // The node must belong to this container, because LinkedList.Remove throws for a
                // null node or for one from another list.
                _allocates.Remove(obj.node);
                _recycles.Push(obj.node);
            }
        }

        public IEnumerable<PoolBehaviour> GetAllocates()
        {
            // Returns a live view. Recycling while enumerating it changes the list, and the
            // enumerator throws.
            return _allocates.AsEnumerable();
        }

        public int RecycleCount()
        {
            return _recycles.Count;
        }

        public int AllocatesCount()
        {
            return _allocates.Count;
        }

        public void RecycleAll()
        {
            // Copied first, because Recycle removes items from _allocates during the loop.
            foreach (var item in _allocates.ToList())
            {
                Recycle(item);
            }
        }

        public static PoolContainer CreatePool(GameObject prefab, Transform itemsRoot = null)
        {
            if (prefab == null)
            {
                Debug.LogError("Prefab must be not null");
                // A null prefab logs an error and returns no pool.
                return null;
            }

            return new PoolContainer(prefab, itemsRoot);
        }
    }
}
