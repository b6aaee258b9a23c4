/*
 * Pooled boss projectile that runs in three phases. First it moves toward the world point _speed
 * units below the origin for a random 0.5–0.7 seconds. After _delayActive it starts ShowLaser on
 * every listed laser. It then returns itself to the enemy bullet pool. OnEnable resets the timers
 * so a reused instance restarts the sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss2Bullet2 : MonoBehaviour
{
    [SerializeField]
    private List<LaserScript> _lasers;
    [SerializeField]
    private float _delayActive = 0.5f;
    [SerializeField]
    private float _totalDuration = 5.0f;
    [SerializeField]
    private float _speed = 2.0f;

    private float _startTime;
    private bool _isActive;
    private bool _isFinish;
	private Transform _transform;
	private float _countTime2;
	private float _moveTime;

    void Awake()
    {
		_transform = transform;
    }   

    void OnEnable()
    {
		_startTime = 0;	
		_countTime2 = 0;
		_isActive = false;
		_isFinish = false;
		_moveTime = Random.Range(0.5f, 0.7f);
    }    

    void Update()
    {
		_countTime2 += Time.deltaTime;

		if(_countTime2 <= _moveTime) {
			_transform.position = Vector3.MoveTowards(_transform.position, Vector3.down * _speed, Time.deltaTime * _speed);
		}
		else {
			_startTime += Time.deltaTime;
			//If bullet is actived
			if(_isActive) {
				// _startTime is not reset on activation, so the total counts from the end of the
				// move and includes the delay; with 0.5 and 5, the lasers run about 4.5 seconds.
				if(_startTime >= _totalDuration) {
					EnemyBulletPool.Pool.Despawn(transform);
				}
			}
			else {
				//Time dealy show bullet
				if(_startTime >= _delayActive ) {
					_isActive = true;
					foreach(LaserScript laser in _lasers) {
						StartCoroutine(laser.ShowLaser());
					}
				}
			}
		}
			
    }

}
