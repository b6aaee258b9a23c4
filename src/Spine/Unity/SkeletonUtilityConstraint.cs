/*
 * Base for constraint components that sit on a SkeletonUtilityBone. Enabling caches that bone and
 * the nearest SkeletonUtility on this object or a parent, then registers with it. Disabling
 * unregisters, and subclasses implement DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {

	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

		public abstract void DoUpdate();

		virtual protected void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		virtual protected void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}
	}
}
