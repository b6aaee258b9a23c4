/*
 * Enemy that falls straight down at MoveSpeed and dies through KillEnemy once it passes the lower
 * bound. Its HP is BaseHp times a scale, and its death spawns DieEffect from the effect pool.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Rock : EnemyBase
{

    public GameObject DieEffect;
    private Transform _trans;
    public float MoveSpeed = 1;
    public float BaseHp;

    public TrailRenderer Trail;

    public override void OnEnable()
    {
        base.OnEnable();
        // A pooled rock reused elsewhere would otherwise draw a trail from its previous position.
        Trail.Clear();
    }

    public override void Awake()
    {
        base.Awake();
        _trans = transform;
        ViewObj = transform;
        RenderTran = transform;
        NoDam = false;
    }

    void Update()
    {
        _trans.Translate(Vector3.down * Time.deltaTime * MoveSpeed);
        if (_trans.position.y < -GameConfig.Instance.BulletMoveRangY)
        {
            KillEnemy();
        }
    }

    /// <summary>
    /// Empty override, so rocks show no damping effect when hit.
    /// </summary>
    public override void DampingEffect()
    {
    }

    public override void SpawnDieEffect()
    {
        Transform effect = EffectPool.Pool.Spawn(DieEffect);
        effect.position = _trans.position;
    }

    public void InitRockHp(float scaleHp)
    {
        // Sets both current and maximum HP, e.g. BaseHp 10 with scaleHp 1.5 gives 15.
        CurHp = Hp = BaseHp * scaleHp;
    }
}
