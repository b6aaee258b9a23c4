/*
 * Straight-moving enemy bullet that, once _timeSlow has passed, loses _perSlow speed every frame
 * until it reaches the floor. It moves before the base off-screen check runs. SetDirect restarts
 * the slowdown timer.
 */
using UnityEngine;

public class BulletSlowDown : EnemyBulletMove
{

    [SerializeField]
    private Vector3 _moveDirect;
    [SerializeField]
    private float _currentSpeed;
    [SerializeField]
    private float _timeSlow;
    [SerializeField]
    private float _perSlow;
    [SerializeField]
    private float _minSlow;

    private float timer;
	
    public override void Awake()
    {
        SetDirect(Vector2.up);
        base.Awake();

    }

    public void SetDirect(Vector2 direct)
    {
        // Velocity is stored already scaled; SetSpeed alone changes neither this nor _currentSpeed
        // until SetDirect runs again.
        _moveDirect = direct.normalized * MoveSpeed;

        _currentSpeed = MoveSpeed;
        timer = 0;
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

        timer += Time.deltaTime;
        if (timer > _timeSlow)
        {

            if (_currentSpeed <= _minSlow)
            {
                return;
            }
            // Speed drops per frame, not per second, and can end below _minSlow: 3 with step 2 and
            // floor 2 becomes 1, then stops.
            _currentSpeed -= _perSlow;
            _moveDirect = _moveDirect.normalized * _currentSpeed;
        }
    }
}
