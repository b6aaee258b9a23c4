using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship's gun (base of Player1Attack..Player4Attack): while attacking it fires a volley at FireRate,
/// laid out by BulletLevelsPositionData for the player's bullet level (the top level while super).
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    public int PlayerIndex;
    public Transform AttackTrans;
    public Transform BulletPrefab;
    public Sprite BulletSprite;
    public BulletLevelsPositionData BulletLevelsPositionData;

    [HideInInspector] public Transform Bullet;
    [HideInInspector] public int BulletLevel;
    [HideInInspector] public float Damage;
    [HideInInspector] public float FireRate = 0.2f;

    private bool _isAttacking;
    private Coroutine _fire;

    private void OnEnable()
    {
        if (_isAttacking)
            _fire = StartCoroutine(Fire());
    }

    public void StartAttack()
    {
        StopAttack();
        _isAttacking = true;
        if (gameObject.activeInHierarchy)
            _fire = StartCoroutine(Fire());
    }

    public void StopAttack()
    {
        _isAttacking = false;
        if (_fire != null)
            StopCoroutine(_fire);
        _fire = null;
    }

    private IEnumerator Fire()
    {
        Damage = GameData.Instance.ShipsUpgradeData.Ships[PlayerIndex].BulletDame;
        while (true)
        {
            // The super item (PlayerController.IsSuper) fires the top level for its time.
            BulletLevel = PlayerController.Instance.IsSuper ? BulletLevelsPositionData.LevelPositionInfors.Count - 1 : PlayerController.Instance.PlayerBulletLevel;
            AttackByButtlet();
            yield return Yielders.Get(FireRate);
        }
    }

    /// <summary>
    /// One volley: a bullet at each position of the bullet level, its damage raised by the ship's level.
    /// </summary>
    public virtual void AttackByButtlet()
    {
        int shipLevel = GameData.Instance.CurrentPlayer.Ships[PlayerController.CurPlayerIndex].Level;
        float damageScale = (100f + (shipLevel <= 0 ? 0f : GameData.Instance.ShipsUpgradeData.Ships[PlayerController.CurPlayerIndex].Levels[shipLevel - 1].DamageIncrease)) / 100f;
        List<BulletPositionInfor> infors = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].Infors;
        FireRate = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].FireRate;
        for (int i = 0; i < infors.Count; i++)
        {
            Bullet = BulletPool.Pool.Spawn(BulletPrefab, AttackTrans.position + infors[i].Offset, Quaternion.Euler(infors[i].Angle));
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * infors[i].DamScale * damageScale, PlayerIndex, BulletSprite);
            Bullet.localScale = Vector3.one * infors[i].SizeScale;
        }
    }
}
