/*
 * Fires _numberBullet aimed rounds, 0.8 seconds apart, after a 0.8 second wind-up. In each round
 * every attack effect spawns one bullet pointed at the player, with its z rotation matching that
 * direction.
 */
using System.Collections;
using UnityEngine;

public class Enemy6Attack : EnemyAttack
{
    [SerializeField] private int _numberBullet = 1;

    public override void Attack()
    {
        ActiveAllEfx();
        if (BaseBulletPrefab != null)
        {
            StartCoroutine(SpawnNormalBullet());
        }
    }

    private IEnumerator SpawnNormalBullet()
    {
        yield return Yielders.Get(0.8f);

        for (int number = 0; number < _numberBullet; number++)
        {
            for (int j = 0; j < AttackEffect.Length; j++)
            {
                var bullet      = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
                bullet.position = AttackEffect[j].transform.position;
                // The aim is recomputed for each bullet and each round, so later rounds follow a
                // moving player.
                Vector3 direct  = (PlayerController.Instance.transform.position - AttackEffect[j].transform.position).normalized;
                bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(direct);
                bullet.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg);
            }

            yield return Yielders.Get(0.8f);
        }
    }
}
