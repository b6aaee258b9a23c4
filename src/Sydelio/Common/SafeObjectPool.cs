/*
 * Two pools over the shared Pool<T> stack. SafeObjectPool is a service singleton of IPoolable
 * objects built with new T(). It flags each object's IsRecycled so that a second Recycle is
 * refused, and caps the cache at MaxCacheCount when that value is positive. SimpleObjectPool
 * builds objects with a given delegate and runs an optional reset when an object is returned.
 * Every returned object is stored, with no cap or duplicate check.
 */
using Sydelio;
using System;

namespace Sydelio.Common
{
    /// <summary>
    /// 可以从静态属性 <code>SafeObjectPool&lt;T&gt;.Instance</code> 中获取对象实例<para></para>
    /// 池内的对象种类必须继承自接口 <code>IPoolable</code>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SafeObjectPool<T> : Pool<T>, IService where T : IPoolable, new()
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected SafeObjectPool()
        {
            mFactory = new DefaultObjectFactory<T>();
        }

        void IService.OnServiceInit()
        {
        }

        public static SafeObjectPool<T> Instance => ServiceProperty<SafeObjectPool<T>>.Instance;

        public void Dispose() => ServiceProperty<SafeObjectPool<T>>.Dispose();

        /// <summary>
        /// Init with max count and initialize count
        /// </summary>
        /// <param name="maxCount"></param>
        /// <param name="initCount"></param>
        public void Init(int maxCount, int initCount)
        {
            // Setting the cap first may drop cached objects above it. Example: maxCount 5,
            // initCount 8, 2 cached → initCount becomes 5, then 3 new objects are recycled in,
            // leaving 5 cached.
            MaxCacheCount = maxCount;
            // A cap of zero or less means unbounded, so initCount is used as given.
            if (maxCount > 0)
            {
                initCount = Math.Min(maxCount, initCount);
            }

            if (CurCount < initCount)
            {
                for (var i = CurCount; i < initCount; ++i)
                {
                    Recycle(new T());
                }
            }
        }

        /// <summary>
        /// Max item can accept
        /// </summary>
        public int MaxCacheCount
        {
            get { return mMaxCount; }
            set
            {
                mMaxCount = value;
                if (mCacheStack != null)
                {
                    if (mMaxCount > 0)
                    {
                        // Pops from the top, so the most recently recycled objects are discarded
                        // first.
                        if (mMaxCount < mCacheStack.Count)
                        {
                            int removeCount = mCacheStack.Count - mMaxCount;
                            while (removeCount > 0)
                            {
                                mCacheStack.Pop();
                                --removeCount;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create or reuse new T item
        /// </summary>
        /// <returns></returns>
        public override T Allocate()
        {
            T retObj = base.Allocate();
            // Cleared on every allocation, for fresh and reused objects alike, so the object can
            // be recycled again.
            retObj.IsRecycled = false;
            return retObj;
        }

        public override bool Recycle(T t)
        {
            if (t == null || t.IsRecycled)
            {
                return false;
            }

            if (mMaxCount > 0)
            {
                // At the cap the object is still reset through OnRecycled but not kept. IsRecycled
                // stays false, and false is returned.
                if (mCacheStack.Count >= mMaxCount)
                {
                    t.OnRecycled();
                    return false;
                }
            }

            t.IsRecycled = true;
            t.OnRecycled();
            mCacheStack.Push(t);
            return true;
        }
    }

    public class SimpleObjectPool<T> : Pool<T>
    {
        /// <summary>
        /// 重置对象方法
        /// </summary>
        private readonly Action<T> mResetMethod;

        public SimpleObjectPool(Func<T> factoryMethod, Action<T> resetMethod = null, int initCount = 0)
        {
            mFactory = new CustomObjectFactory<T>(factoryMethod);
            mResetMethod = resetMethod;

            // initCount objects are made up front and cached without running the reset method.
            for (var i = 0; i < initCount; ++i)
            {
                mCacheStack.Push(mFactory.Create());
            }
        }

        /// <summary>
        /// Return object to pool
        /// </summary> 
        public override bool Recycle(T obj)
        {
            // Every call stores the object; nothing tracks whether it is already cached.
            mResetMethod?.Invoke(obj);
            mCacheStack.Push(obj);
            return true;
        }
    }
}
