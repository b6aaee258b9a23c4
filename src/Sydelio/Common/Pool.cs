using System;
using System.Collections.Generic;

namespace Sydelio.Common
{
	public interface IPool<T> : ICountObserveAble
	{
		T Allocate();
		bool Recycle(T obj);
	}

	/// <summary>
	/// mMaxCount takes effect only where a subclass checks it, and SimpleObjectPool does not.
	/// </summary>
	public abstract class Pool<T> : IPool<T>
    {
		/// <summary>
		/// The object factory
		/// </summary>
		protected IObjectFactory<T> mFactory;

		/// <summary>
		/// Current count of objects
		/// </summary>
		public int CurCount
		{
			get
			{
				// Counts idle cached objects only, not the ones handed out.
				return mCacheStack.Count;
			}
		}

		/// <summary>
		/// Buffer stack
		/// </summary>
		protected readonly Stack<T> mCacheStack = new Stack<T>();

		/// <summary>
		/// Max count
		/// </summary>
		protected int mMaxCount = 12;

		/// <summary>
		/// Get an object instance from pool
		/// </summary>
		/// <returns></returns>
		public virtual T Allocate()
		{
			// Takes from the cache last in, first out. When the cache is empty, mFactory must
			// already be set.
			return mCacheStack.Count == 0 ? mFactory.Create() : mCacheStack.Pop();
		}

		/// <summary>
		/// Recycle an object into pool
		/// </summary>
		/// <returns></returns>
		public abstract bool Recycle(T obj);
	}
}
