/*
 * On each timed Attack from DroneAttack, spawns a pooled bullet at the drone, aims it straight up
 * and gives it the drone's Damage.
 */
using UnityEngine;

public class Drone1Attack : DroneAttack
{
	[SerializeField]
	private GameObject _bulletPrefab;

	private Transform _bullet;

	public override void Attack()
	{
		_bullet = DroneBulletPool.Pool.Spawn(_bulletPrefab);
		_bullet.position = transform.position;
		_bullet.GetComponent<DroneBulletMoveDirect>().SetDirect(Vector2.up);
		_bullet.GetComponent<DroneBullet>().Dam = Damage;
	}
}
