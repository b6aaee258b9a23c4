/*
 * Base enemy bullet mover. Awake records the inspector speed and OnEnable restores it, so speed
 * changes do not carry into a reused pooled bullet. Each frame the bullet is removed once it
 * leaves the configured rectangle.
 */
using UnityEngine;

public class EnemyBulletMove : MonoBehaviour
{
    [HideInInspector]
    public Transform Trans;
    public float MoveSpeed = 5;

    private float _baseSpeed;

    public virtual void OnEnable()
    {
        MoveSpeed = _baseSpeed;
    }

    public virtual void Awake()
    {
        _baseSpeed = MoveSpeed;
        Trans = transform;
    }
    public virtual void  Update () 
	{ 
		if(Trans.position.x > GameConfig.Instance.BulletMoveRangX ||
		   Trans.position.x < - GameConfig.Instance.BulletMoveRangX ||
		   Trans.position.y > GameConfig.Instance.BulletMoveRangY ||
		   Trans.position.y < - GameConfig.Instance.BulletMoveRangY ) 
		{
            // Bullets that were not spawned by the pool are destroyed instead.
            if (EnemyBulletPool.Pool.IsSpawned(Trans))
            {
                EnemyBulletPool.Pool.Despawn(Trans);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
