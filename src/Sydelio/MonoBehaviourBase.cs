using UnityEngine;

namespace Sydelio
{
	/**
	 * 1. Same interface with original monobehaviour
	 * 2. Faster with `CachedTransform` instead of `this.transform`
	 * 3. Can be customized
	 * */
	public abstract class MonoBehaviourBase : UnityEngine.MonoBehaviour
	{
		protected Transform CachedTransform;

		/// <summary>
		/// Hides rather than overrides, so code holding a Component reference still gets Unity's
		/// own transform.
		/// </summary>
		public new Transform transform
		{
			get
			{
				// The object cast skips Unity's overloaded null check, which makes this a plain
				// reference test.
				if ((object)this.CachedTransform == null)
				{
					this.CachedTransform = base.transform;
				}
				return this.CachedTransform;
			}
		}

		protected virtual void Awake()
		{
			if ((object)this.CachedTransform == null)
			{
				this.CachedTransform = base.transform;
			}
		}
	}
}
