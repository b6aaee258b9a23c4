/*
 * Pooled boss projectile that first drifts down for a random 0.5–1 second. It then fires
 * _numberFire rings of bullet fans, waiting _delayActive before each ring. Once the rings are done
 * it returns itself to the enemy bullet pool. Each ring spreads fan centres evenly over 360
 * degrees, and each fan spawns pooled bullets across an arc.
 */
using UnityEngine;

public class Boss5Bullet3 : MonoBehaviour
{
    public Transform BulletPre;

    [Header("MODIFIED START BULLET")]
    [SerializeField]
    private float _delayActive = 1.0f;
    [SerializeField]
    private float _speed = 2.0f;

    [Header("NODIFIED ATTACK")]
    [SerializeField]
    private int _numberFire = 3;
    [SerializeField]
    private int _numberBullet = 3;
    [SerializeField]
    private float _angleDiff = 30;
    [SerializeField]
    private float _numberDirection = 3;

    private int _currentFire;
    private float _startTime;
    private bool _isActive;
    private bool _isFinish;
    private float _anglePerDirection;
    private float _previousDirection;
	private Transform _transform;
	private float _countTime2;
	private float _moveTime;

    void OnEnable()
    {
        _startTime = 0;	
		_countTime2 = 0;
        _currentFire = 0;
        _previousDirection = 0f;
        // With 3 directions, fan centres are 120 degrees apart.
        _anglePerDirection = 360.0f / _numberDirection;
        _isActive = false;
		_transform = transform;
		_moveTime = Random.Range(0.5f, 1f);
    }

    void Update()
    {
		_countTime2 += Time.deltaTime;

		if(_countTime2<= _moveTime) {
			_transform.Translate(Vector3.down * _speed * Time.deltaTime);
		}
		else {
			_startTime += Time.deltaTime;
			
			// Firing clears _isActive, so the next ring waits another full delay; after the last
			// ring, one more delay passes before the despawn.
			if(_isActive) {
				if(_currentFire < _numberFire) {
					_currentFire++;
					Fire();
					_isActive = false;
				}
				else {
					EnemyBulletPool.Pool.Despawn(transform);
				}
			}
			else {
				//Time dealy show bullet
				if(_startTime >= _delayActive ) {
					_startTime = 0;	
					_isActive = true;
				}
			}
		}
    }

	/// <summary>
	/// First ring centres are 120, 240 and 360; _previousDirection then ends at 420, so the next
	/// ring's centres sit 60 degrees off the previous ones.
	/// </summary>
	void Fire()
	{
        for (int i = 0; i < _numberDirection; i++)
		{
            StartFire(_previousDirection + _anglePerDirection);
            _previousDirection += _anglePerDirection;
        }

        _previousDirection += _anglePerDirection / 2;

	}



    void StartFire(float startAngle)
    {
        // Step is the arc width 2*_angleDiff split by bullet count; with 30 and 3 the step is 20,
        // giving bullets at centre −30, −10 and +10.
        var angleDiff = _angleDiff * 2/ _numberBullet;
        Vector2 dir = Vector2.zero;
        startAngle -= _angleDiff;
        Transform bullet;
		Transform trans = transform;
		
        for (int i = 0; i < _numberBullet; i++)
		{
            dir.y = Mathf.Sin((startAngle) * Mathf.Deg2Rad);
            dir.x = Mathf.Cos((startAngle) * Mathf.Deg2Rad);
			
			bullet = EnemyBulletPool.Pool.Spawn(BulletPre);
            bullet.position = trans.position;
            // Each spawned prefab needs an EnemyBulletMoveDirect, which receives the unit
            // direction.
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(dir.normalized, true);
			startAngle += angleDiff;
        }
    }

}
