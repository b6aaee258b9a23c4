/*
 * Drives a continuous upward laser. StartAttack calls Attack once to show the beam and effect,
 * then Update raycasts every frame while IsAttacking. The beam stops at the first collider on
 * _layerMask within _laserLeng, and damage ticks at most once per FireRate seconds, only while
 * something is hit. Update replaces the base timer, so Attack is not repeated.
 */
using UnityEngine;

public class Drone2Attack : DroneAttack
{
	[SerializeField]
	private LineRenderer _lineRenderer;

	[SerializeField]
	private Transform _effect;

	[SerializeField]
	private LayerMask _layerMask;

	private bool _isLaserOn;

	private Transform _transform;

	private RaycastHit2D _hit;

	[SerializeField]
	private float _duration = 1f;

	[SerializeField]
	private float _laserLeng = 15f;

	private void Awake()
	{
		_transform = transform;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_lineRenderer.enabled = false;
		_effect.gameObject.SetActive(value: false);
	}

	public override void OnDisable()
	{
		// The base stops the attack, and StopAttack hides the beam.
		base.OnDisable();
	}

	public override void Update()
	{
		if (!IsAttacking)
		{
			return;
		}
		if (_isLaserOn)
		{
			_hit = Physics2D.Raycast(_transform.position, Vector3.up, _laserLeng, _layerMask);
			if (_hit.collider == null)
			{
				// With nothing hit, the beam ends at full length, for example 15 units above the
				// drone.
				_lineRenderer.SetPosition(1, Vector3.up * _laserLeng);
			}
			else
			{
				// The end point is kept as an offset from the drone, and the effect placement
				// below adds the drone position back.
				_lineRenderer.SetPosition(1, (Vector3)_hit.point - _transform.position);
				if (Time.time - AttackTime > FireRate)
				{
					AttackTime = Time.time;
					EnemyTriggerDam enemyTrigger = _hit.transform.GetComponent<EnemyTriggerDam>();
					if (enemyTrigger)
					{
						// Enemies are reached through EnemyTriggerDam first; a GiftBox is tried
						// only when there is none.
						enemyTrigger.EnemyBase.HitDam(Damage);
					}
					else
					{
						GiftBox giftBox = _hit.transform.GetComponent<GiftBox>();
						if (giftBox)
						{
							giftBox.OnHitBullet(Damage);
						}
					}
				}
			}
			_effect.position = _transform.position + _lineRenderer.GetPosition(1);
		}
	}

	public override void StartAttack()
	{
		base.StartAttack();
		Attack();
	}

	public override void StopAttack()
	{
		base.StopAttack();
		_lineRenderer.enabled = false;
		_effect.gameObject.SetActive(value: false);
	}

	public override void Attack()
	{
		_isLaserOn = true;
		_lineRenderer.enabled = true;
		_effect.gameObject.SetActive(value: true);
	}
}
