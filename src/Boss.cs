using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A boss enemy (base of Boss5): runs its attack loop once it has flown in, keeps the boss hp bar on its hp,
/// takes its hp from the boss wave when it has one (the sum of the wave's hp parts, else its own Hp) and drops
/// each part's items as the part is broken; its death counts and scores like an enemy's and hides the bar.
/// </summary>
public class Boss : EnemyBase
{
    public SkeletonAnimation Anim;
    public string Attack1Anim = "attack1";
    public string Attack3Anim = "attack3";

    private WaveData _hpWave;
    private int _hpPart;
    private float _baseHp;

    public override void Awake()
    {
        base.Awake();
        _baseHp = Hp;
        ViewObj = transform.Find("ViewObj");
        RenderTran = ViewObj;
    }

    public override void OnEnable()
    {
        Hp = _baseHp;
        base.OnEnable();
        _hpWave = null;
        _hpPart = 0;
    }

    public void StartAttack()
    {
        StopAllCoroutines();
        StartCoroutine(AttackLoop());
    }

    // The boss wave it fights in, set once it is spawned.
    public WaveData BossWave
    {
        get { return _hpWave; }
        set
        {
            _hpWave = value;
            SetHpFromWave();
        }
    }

    public virtual void Update()
    {
        UIManager.Instance.GamePage.BossHpBar.UpdateHp(CurHp / Hp);
    }

    public virtual IEnumerator AttackLoop()
    {
        yield break;
    }

    public override void HitDam(float dam, bool isIgnoreNoDamage = false)
    {
        base.HitDam(dam, isIgnoreNoDamage);
        DropPartItems();
    }

    public override void Dead()
    {
        base.Dead();
        GameController.Instance.AddInGameScore(GameData.Instance.EnemiesData.Datas[Index].Score);
        UIManager.Instance.GamePage.BossHpBar.Hide();
    }

    private void SetHpFromWave()
    {
        _hpPart = 0;
        if (_hpWave == null || _hpWave.Boss.Hps.Count == 0) return;

        float hp = 0;
        foreach (BossHpInfor part in _hpWave.Boss.Hps)
        {
            hp += part.Hp;
        }
        // The damage taken while flying in is kept: the bar stays where it was.
        CurHp = hp * CurHp / Hp;
        Hp = hp;
    }

    // A part is broken when the hp left falls to the sum of the parts after it.
    private void DropPartItems()
    {
        if (_hpWave == null) return;

        var parts = _hpWave.Boss.Hps;
        while (_hpPart < parts.Count)
        {
            float hpAfter = 0;
            for (int i = _hpPart + 1; i < parts.Count; i++)
            {
                hpAfter += parts[i].Hp;
            }
            if (CurHp > hpAfter) break;

            for (int i = 0; i < parts[_hpPart].NumItem; i++)
            {
                var item = ItemPool.Pool.Spawn(LevelManager.Instance.ItemPrefab).GetComponent<ItemBase>();
                item.transform.position = ViewObj.position + new Vector3(Random.Range(-1f, 1f), 0f);
                item.SetItem((int)ItemType.LevelUp);
            }
            _hpPart++;
        }
    }
}
