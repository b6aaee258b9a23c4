/*
 * Gives a pooled enemy its view, hit feedback and death handling on top of EnemyBase. Awake caches
 * the view and render transforms. OnEnable sets NoDam before the base reset, so damage is ignored
 * unless a caller bypasses it. A death spawns an explosion and sound chosen by DieEffectIndex,
 * then reports to LevelManager and adds the score.
 */
using DG.Tweening;
using UnityEngine;

public class Enemy : EnemyBase
{
    public int DieEffectIndex;
    public GameObject DieEffect;
    [HideInInspector]
    public MeshRenderer Render;
    
    public override void Awake()
    {
        ViewObj   = transform.Find("ViewObj");
        RenderTran = ViewObj.Find("EnemyRender");
        Render     = ViewObj.GetComponentInChildren<MeshRenderer>();
    }

    public override void OnEnable()
    {
        NoDam = true;
        base.OnEnable();
        ViewObj.eulerAngles = Vector3.zero;
    }

    void Start()
    {
        
    }

    public override void DampingEffect()
    {
        if (Damping == false)
        {
            Damping = true;
            RenderTran.DOKill();
            // The Damping guard allows one punch at a time. The target is a point 0.4 units up in
            // world space, converted to ViewObj's local space. Damping clears when the punch
            // completes.
            RenderTran.DOPunchPosition(ViewObj.InverseTransformPoint(ViewObj.position + new Vector3(0f, 0.4f, 0f))
                    , 0.2f, 1).OnComplete(() => { Damping = false; });
        }
        
    }

    public override void SpawnDieEffect()
    {
        base.SpawnDieEffect();
        // DieEffectIndex indexes both GameConfig's effect list and SoundController's sound list,
        // so each needs an entry at that index.
        var effect = EffectPool.Pool.Spawn(GameConfig.Instance.EnemyDieEffects[DieEffectIndex]);
        effect.position = ViewObj.position;
        SoundController.PlayEnemyExpSound(SoundController.Instance.EnemyExp[DieEffectIndex]);
        
    }

    void OnDisable()
    {
        transform.DOKill();
    }

    public override void Dead()
    {
        base.Dead();
        LevelManager.Instance.OnEnemyDie(this);
        GameController.Instance.AddInGameScore(GameData.Instance.EnemiesData.Datas[Index].Score);
    }
}
