/*
 * Holds shared health and death handling for pooled enemies. OnEnable refills CurHp from Hp, and
 * InitHp sets Hp from the data scaled by a multiplier. HitDam subtracts damage and, at zero or
 * below, spawns the death effect and kills the enemy. Killed despawns the enemy to EnemyPool,
 * fires OnEnemyDie and calls the overridable Dead for quest progress. IsLive stops a death from
 * being handled twice.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyBase : MonoBehaviour
{
    public int      Index;
    public bool     IsLive;
    [HideInInspector]
    public Action OnEnemyDie;
    public Action     OnEnemyHitDam;
    public Transform ViewObj;
    public Transform RenderTran;
    
    public Sequence MySequence;
    public float    CurHp;
    public float    Hp;
    public bool     NoDam;
    public bool     Damping;
    public bool     CanAttack;
    public bool IsShakeAfterDead;

    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
        CurHp    = Hp;
        Damping  = false;
        IsLive   = true;
    }

    public void InitHp(EnemyData data, float scaleHp)
    {
        // Example: data.Hp 10 with scaleHp 1.5 gives Hp and CurHp 15. OnEnable later restores
        // CurHp from this Hp.
        CurHp = Hp = data.Hp * scaleHp;
        CanAttack  = data.CanAttack;
        
    }

    public void HitPlayerBullet(float dam)
    {
        HitDam(dam);
    }

    public virtual void HitDam(float dam, bool isIgnoreNoDamage = false)
    {
        // The damping effect still plays when NoDam blocks the damage.
        DampingEffect();
        if (NoDam && isIgnoreNoDamage == false) return;
        
        CurHp -= dam;
        OnEnemyHitDam?.Invoke();

        

        if (CurHp <= 0)
        {
            SpawnDieEffect();
            KillEnemy();
        }
    }

    public virtual void DampingEffect()
    {
    }

    public void KillEnemy()
    {
        if (!IsLive) return;
        LevelManager.Instance.InGameEnemies.Remove(transform);
        Killed();
    }

    public void Killed()
    {
        if (!IsLive) return;
        IsLive = false;
        OnEnemyDie?.Invoke();
        EnemyPool.Pool.Despawn(transform);
        Dead();
        if (IsShakeAfterDead)
        {
            GameController.Instance.ShakeCamera(0.5f, 0.5f);
        }
    }

    public virtual void Dead()
    {
        TypeQuest type = GetComponent<Boss>()? TypeQuest.BossEnemy: TypeQuest.Enemy;
        QuestController.Instance.Progress(type);
    }

    public virtual void SpawnDieEffect()
    {
        var score = ScoreJumpPool.Pool.Spawn(LevelManager.Instance.ScoreSpawn);
        
        score.GetComponent<ScoreController>().ViewScore(ViewObj.position,
            GameData.Instance.EnemiesData.Datas[Index].Score);
    }
}
