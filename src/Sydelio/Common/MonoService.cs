/*
 * Singleton base for MonoBehaviour services. Instance creates one through MonoServiceCreator on
 * first use, or after the stored instance is cleared. OnDestroy clears it, so the next access
 * makes a new one. Dispose destroys the object at once, along with all its ancestors, in unit-test
 * mode, and otherwise through Unity's deferred Destroy.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public abstract class MonoService<T> : MonoBehaviour, IService where T : MonoService<T>
    {
        protected static T mInstance;

        protected MonoService() { }

        public static T Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed object as null, so a destroyed
                // instance gets replaced here.
                if (MonoService<T>.mInstance == null)
                {
                    MonoService<T>.mInstance = MonoServiceCreator.CreateMonoServiceSingleton<T>();
                }
                return MonoService<T>.mInstance;
            }
        }

        public virtual void OnServiceInit()
        {
            
        }

        public virtual void Dispose()
        {
            if (MonoServiceCreator.IsUnitTestMode)
            {
                Transform current = base.transform;
                do
                {
                    Transform parent = current.parent;
                    Object.DestroyImmediate(current.gameObject);
                    current = parent;
                }
                while (current != null);
                MonoService<T>.mInstance = null;
            }
            else
            {
                Object.Destroy(base.gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            MonoService<T>.mInstance = null;
        }


    }
}
