/*
 * Removes a drone bullet once it leaves the ±BulletMoveRangX by ±BulletMoveRangY rectangle;
 * subclasses do the moving.
 */
using UnityEngine;
public class DroneBulletMove : MonoBehaviour
{
	[HideInInspector]
	public Transform Trans;

	public float MoveSpeed = 5f;

	public virtual void Awake()
	{
		Trans = transform;
	}

	public virtual void Update()
	{
		if (Trans.position.x > GameConfig.Instance.BulletMoveRangX || Trans.position.x < -GameConfig.Instance.BulletMoveRangX || Trans.position.y > GameConfig.Instance.BulletMoveRangY || Trans.position.y < -GameConfig.Instance.BulletMoveRangY)
		{
			// Pooled bullets go back to DroneBulletPool; any other instance is destroyed.
			if (DroneBulletPool.Pool.IsSpawned(Trans))
			{
				DroneBulletPool.Pool.Despawn(Trans);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
