/*
 * A homing missile. Whenever it has no target, it picks the spawned enemy nearest to it, or a
 * random child of an enemy whose name contains "Boss7". It turns toward the target at a limited
 * rate while always flying along its local up axis. OnEnable resets it for pool reuse. Leaving the
 * bullet range despawns a pooled rocket or destroys one that is not pooled.
 */
using System.Linq;
using UnityEngine;

public class PlayerRocket : MonoBehaviour
{
    public bool IsLive;
    private Transform _transform;
    [SerializeField] private TrailRenderer _trail;

    [SerializeField] private bool _isFollowTarget;
    [SerializeField] private Transform _target;
    private bool _out = false;

    [SerializeField] private float _moveSpeed = 5f;
    [SerializeField] private float _moveSpeedX = 2f;
    [SerializeField] private float _moveSpeedXTime = .3f;

    private void Awake()
    {
        _transform = transform;
        
    }

    private void OnEnable()
    {
        // Clearing the trail keeps a reused rocket from drawing a line from its previous position.
        _trail.Clear();
        _isFollowTarget = false;
        _out = false;
        IsLive = true;
    }

    public void Init()
    {
        _isFollowTarget = false;
        _trail.Clear();
    }

    private void Update()
    {
        if(_target == null)
        {
            var enemys = EnemyPool.Pool._spawned;
            if(enemys.Count > 0)
            {
                _isFollowTarget = true;
                // All enemies are sorted by distance, and the first is the nearest.
                var list = enemys.OrderBy(s => Vector2.Distance(_transform.position, s.position)).ToList();
                var enemy = list[0];
                if(enemy.transform.name.Contains("Boss7"))
                {
                    // The rocket aims at a random child transform of the boss instead of its root.
                    _target = enemy.GetChild(Random.Range(0, enemy.childCount));
                }
                else
                    _target = enemy;
            }
        }
        MoveFollowTarget();
        if (_transform.position.x > GameConfig.Instance.BulletMoveRangX ||
            _transform.position.x < -GameConfig.Instance.BulletMoveRangX ||
            _transform.position.y > GameConfig.Instance.BulletMoveRangY ||
            _transform.position.y < -GameConfig.Instance.BulletMoveRangY)
        {
            if (BulletPool.Pool.IsSpawned(_transform))
                BulletPool.Pool.Despawn(_transform);
            else Destroy(gameObject);
        }
    }

    private void MoveFollowTarget()
    {
        // A deactivated target is dropped, so the next Update picks a new one.
        if(_target != null && _target.gameObject.activeInHierarchy)
        {
            // The rocket's heading is offset by -90 from GameHelper.GetAngle and can turn at most
            // 80 degrees per second, so the rocket curves rather than snapping.
            transform.eulerAngles = new Vector3(0, 0,
                Mathf.MoveTowardsAngle(_transform.eulerAngles.z, GameHelper.GetAngle(_target.position - _transform.position) - 90f, Time.deltaTime * 80f));
        }
        else
        {
            _target = null;
        }
        _transform.Translate(Vector3.up * Time.deltaTime * _moveSpeed);
    }

    private void OnDie()
    {
        IsLive = false;
    }
}
