/*
 * On any trigger, hits the player if tagged P, then despawns the bullet regardless.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
	public float Dam = 1;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(!gameObject.activeInHierarchy) {
			return;
		}
		if (coll.tag.Equals("P")) {
			PlayerController.Instance.HitPlayer();
		}
		EnemyBulletPool.Pool.Despawn(transform);
	}
}
