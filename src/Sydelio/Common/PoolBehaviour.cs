/*
 * Component carried by every pooled clone. It remembers its owning PoolContainer and its node in
 * that container's allocated list, and Recycle hands it back to that container. The chainable
 * helpers set the parent and local position, then return the same object.
 */
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// IMPORTANT: if derive from this class, should be Unity Awake method 
    /// </summary>
    public class PoolBehaviour : MonoBehaviourBase
    {
        private PoolContainer _container;

        /// <summary>
        /// Set by the container on allocation. The container moves this same node between its
        /// allocated list and its recycle stack.
        /// </summary>
        internal System.Collections.Generic.LinkedListNode<PoolBehaviour> node;

        public virtual PoolContainer PoolContainer
        {
            get
            {
                return _container;
            }

            set
            {
                _container = value;
            }
        }

        public PoolBehaviour ParentTransform(GameObject gameObject)
        {
            this.transform.parent = gameObject.transform;
            return this;
        }

        public PoolBehaviour ParentTransform(Transform transform)
        {
            this.transform.parent = transform;
            return this;
        }

        public PoolBehaviour LocalPosition(Vector3 position)
        {
            this.transform.localPosition = position;
            return this;
        }

        public virtual void Recycle()
        {
            // Without a container, as on an object that was never allocated from a pool, Recycle
            // does nothing.
            if (_container != null)
            {
                _container.Recycle(this);
            }
        }
    }
}
