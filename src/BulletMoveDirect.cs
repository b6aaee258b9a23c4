/*
 * Moves a player bullet each frame by a fixed velocity along its own local axes, defaulting to up,
 * then runs the base bounds check.
 */
using UnityEngine;
public class BulletMoveDirect : BulletMove
{
	private Vector3 _moveDirect;

	public override void Awake()
	{
		SetDirect(Vector2.up);
		base.Awake();
	}

	public void SetDirect(Vector2 direct)
	{
		_moveDirect = direct.normalized * MoveSpeed;
	}

	public override void Update()
	{
		Trans.Translate(_moveDirect * Time.deltaTime);
		base.Update();
	}
}
