/*
 * Fires a periodic beam at the nearest spawned enemy. StartAttack launches RunAttack, which yields
 * Yielders.Get(FireRate), picks a target from EnemyPool, deals Damage and flashes the line and
 * effect for 0.1 seconds, repeating while IsAttacking. Update keeps the line end on the target
 * every frame. Because the base Update timer is overridden, the coroutine alone sets the timing.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class Drone5Attack : DroneAttack
{
	[SerializeField]
	private LineRenderer _line;

	[SerializeField]
	private GameObject _effect1;

	private Transform _target;

	private Transform _transform;

	private Coroutine _runFire;

	private void Awake()
	{
		_transform = transform;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_line.enabled = false;
		_effect1.gameObject.SetActive(value: false);
	}

	public override void OnDisable()
	{
		base.OnDisable();
		_line.enabled = false;
		_effect1.gameObject.SetActive(value: false);
	}

	public override void StopAttack()
	{
		base.StopAttack();
	}

	public override void StartAttack()
	{
		base.StartAttack();
		Attack();
	}

	public override void Attack()
	{
		// StartCoroutine needs an active object. A restart first stops every coroutine on this
		// component, so at most one RunAttack loop runs.
		if (base.gameObject.activeInHierarchy)
		{
			if (_runFire == null)
			{
				_runFire = StartCoroutine(RunAttack());
			}
			else
			{
				StopAllCoroutines();
				_runFire = StartCoroutine(RunAttack());
			}
		}
	}

	public override void Update()
	{
		if (_target != null)
		{
			_line.SetPosition(1, _target.position - _transform.position);
		}
		else
		{
			// Without a target, the line points 15 units straight up.
			_line.SetPosition(1, Vector3.up * 15f);
		}
		_effect1.transform.position = _transform.position + _line.GetPosition(1);
	}

	private IEnumerator RunAttack()
	{
		while (IsAttacking)
		{
			yield return Yielders.Get(FireRate);
			var spawned = EnemyPool.Pool._spawned;
			// When no enemy is spawned, _target keeps its previous value; the check below skips it
			// if it has been destroyed or is inactive.
			if (spawned.Count > 0)
			{
				var nearest = spawned.OrderBy((Transform s) => Vector2.Distance(_transform.position, s.position)).ToList()[0];
				// For an enemy whose name contains "Boss7", one of its children is chosen at
				// random as the target.
				_target = (nearest.transform.name.Contains("Boss7") ? nearest.GetChild(Random.Range(0, nearest.childCount)) : nearest);
			}
			_line.enabled = true;
			_effect1.gameObject.SetActive(value: true);
			if (_target && _target.gameObject.activeInHierarchy)
			{
				EnemyTriggerDam enemyTrigger = _target.transform.GetComponent<EnemyTriggerDam>();
				if (enemyTrigger)
				{
					enemyTrigger.EnemyBase.HitDam(Damage);
				}
				else
				{
					EnemyBase enemy = _target.transform.GetComponent<EnemyBase>();
					if (enemy)
					{
						enemy.HitDam(Damage);
					}
					else
					{
						GiftBox giftBox = _target.transform.GetComponent<GiftBox>();
						if (giftBox)
						{
							giftBox.OnHitBullet(Damage);
						}
					}
				}
			}
			yield return Yielders.Get(0.1f);
			_line.enabled = false;
			_effect1.gameObject.SetActive(value: false);
		}
	}
}
