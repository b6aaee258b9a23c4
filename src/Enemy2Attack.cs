/*
 * Fires one pooled bullet straight down from each attack effect in turn, waiting 0.8 seconds
 * before each one. With n effects, the last bullet leaves after 0.8·n seconds.
 */
using System.Collections;
using UnityEngine;

public class Enemy2Attack : EnemyAttack
{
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
        for (int j = 0; j < AttackEffect.Length; j++)
        {
            yield return Yielders.Get(0.8f);
            var bullet = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bullet.position = AttackEffect[j].transform.position;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
        }
    }
}
