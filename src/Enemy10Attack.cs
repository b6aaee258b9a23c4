/*
 * Fires three pairs of bullets straight down from the first attack effect. After a 0.8 second
 * wind-up, each round spawns one pooled bullet offset left by _offsetX and one offset right, then
 * waits _fireRate.
 */
using System.Collections;
using UnityEngine;

public class Enemy10Attack : EnemyAttack
{
    [SerializeField] private float _offsetX = 0.3f;
    [SerializeField] private float _fireRate = 0.2f;

    public override void Attack()
    {
        ActiveAllEfx();
        if (BaseBulletPrefab != null)
        {
            StartCoroutine(SpawnNormalBullets());
        }
    }

    private IEnumerator SpawnNormalBullets()
    {
        yield return Yielders.Get(0.8f);
        Vector3 offset    = new Vector3();
        // With the defaults 0.3 and 0.2, each pair sits at x ±0.3 and the last pair leaves 0.4
        // seconds after the first.
        for (int i = 0; i < 3; i++)
        {
            offset.x = -_offsetX;
            var bullet     =  EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bullet.position =AttackEffect[0].transform.position + offset;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
            
            offset.x = _offsetX;
            bullet          = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bullet.position = AttackEffect[0].transform.position+offset;
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(Vector2.down);
            yield return Yielders.Get(_fireRate);
        }
    }
}
