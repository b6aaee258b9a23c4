/*
 * Moves a bullet each frame by a stored velocity, then runs the inherited off-screen removal.
 */
using UnityEngine;

public class EnemyBulletMoveDirect : EnemyBulletMove
{

    [SerializeField]
    protected Vector3 _moveDirect;

	public override void Awake()
	{
		SetDirect(Vector2.up, true);
		base.Awake();
	}

	/// <summary>
	/// The velocity is fixed at call time; later SetSpeed or OnEnable speed resets change it only
	/// through another SetDirect.
	/// </summary>
	public void SetDirect(Vector2 direct, bool isNormalize = true)
	{
		_moveDirect = (isNormalize ? direct.normalized : direct) * MoveSpeed;

	}

	public void SetSpeed(float newSpeed)
	{
		MoveSpeed = newSpeed;
	}

	public override void Update()
	{
		// change bullet position
		Trans.position += _moveDirect * Time.deltaTime;

		// check bullet in game screen
		base.Update();
	}
}
