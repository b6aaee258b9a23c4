/*
 * Spins the bullet while it steps along its own rotating up axis, tracing a curve, then adds the
 * inherited straight velocity.
 */
using UnityEngine;

public class EnemyBulletRotate : EnemyBulletMoveDirect {

	[SerializeField]
	protected float _speedRotate;
	[SerializeField]
	protected float _rotateMass = 3;

	public override void Awake()
	{
		SetDirect(Vector2.up, true);
		base.Awake();
	}

	public override void Update()
	{
		// 90 degrees per second with mass 3 moves 30 units per second.
		Trans.Translate (Vector3.up * Time.deltaTime * _speedRotate / _rotateMass);
		Trans.Rotate (Vector3.back, _speedRotate * Time.deltaTime);
		// change bullet position and check bullet in game screen
		base.Update();
	}
}
