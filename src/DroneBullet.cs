/*
 * Handles a drone bullet touching any trigger: tag "E" damages the linked EnemyBase, "R" the
 * EnemyBase on the collider and "G" a GiftBox, while "B" and other tags deal nothing.
 */
using System;
using UnityEngine;

public class DroneBullet : MonoBehaviour
{
	public float Dam;

	public GameObject HitEnemyEffect;

	public Action OnDie;

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (!base.gameObject.activeInHierarchy)
		{
			return;
		}
		if (coll.tag.Equals("E"))
		{
			coll.GetComponent<EnemyTriggerDam>().EnemyBase.HitPlayerBullet(Dam);
		}
		if (!coll.tag.Equals("R"))
		{
			if (!coll.tag.Equals("B"))
			{
				if (coll.tag.Equals("G"))
				{
					coll.GetComponent<GiftBox>().OnHitBullet(Dam);
				}
			}
		}
		else
		{
			coll.GetComponent<EnemyBase>().HitPlayerBullet(Dam);
		}
		// Every contact, whatever its tag, spawns the hit effect and then despawns the bullet, or
		// calls OnDie instead when it is set.
		Transform effect = EffectPool.Pool.Spawn(HitEnemyEffect);
		effect.position = base.transform.position;
		if (OnDie == null)
		{
			DroneBulletPool.Pool.Despawn(base.transform);
		}
		else
		{
			OnDie();
		}
	}
}
