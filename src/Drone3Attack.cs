/*
 * On each timed Attack, spawns a pooled bullet at the drone, rotated 90° about z and given the
 * drone's Damage, but only while LevelManager lists at least one in-game enemy.
 */
using UnityEngine;

public class Drone3Attack : DroneAttack
{
	[SerializeField]
	private GameObject _bulletPrefab;

	private Transform _bullet;

	public override void Attack()
	{
		if (LevelManager.Instance.InGameEnemies.Count > 0)
		{
			_bullet = DroneBulletPool.Pool.Spawn(_bulletPrefab);
			_bullet.position = transform.position;
			_bullet.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			_bullet.GetComponent<DroneBullet>().Dam = Damage;
		}
	}
}
