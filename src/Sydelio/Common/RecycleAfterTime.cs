/*
 * Returns its object a set time after each enable: to its pool through PoolBehaviour, or by
 * deactivating it when no PoolBehaviour is present.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public sealed class RecycleAfterTime : UnityEngine.MonoBehaviour
    {
        private float _endTime;
        [SerializeField] private float _timeout = 1f;

        void OnEnable()
        {
            _endTime = Time.time + _timeout;
        }

        void LateUpdate()
        {
            // Checked every LateUpdate, and the timer restarts on the next OnEnable.
            if (Time.time >= _endTime)
            {
                OnRecycle();
            }
        }

        void OnRecycle()
        {
            PoolBehaviour pommel = this.GetComponent<PoolBehaviour>();
            if (pommel != null)
            {
                pommel.Recycle();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
