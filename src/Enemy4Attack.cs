/*
 * After a 0.8 second wind-up, fires three rounds 0.1 seconds apart. In each round, every attack
 * effect spawns three bullets: one along the enemy's facing and one 0.4 radians to either side.
 */
using System.Collections;
using UnityEngine;

public class Enemy4Attack : EnemyAttack
{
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
        // This spread is in radians because it is added to an angle that has already been
        // converted.
        float angleDistance = 0.4f;
        
        for (int i = 0; i < 3; i++)
        {
            // The facing is re-read every round, so a rotating enemy turns its later volleys.
            // Subtracting 90 makes z = 0 aim straight down: the angle becomes -90°, giving
            // direction (0, -1), and the side shots fall about 23 degrees off.
            float angle = (transform.eulerAngles.z - 90) * Mathf.Deg2Rad;
            
            for (int j = 0; j < AttackEffect.Length; j++)
            {
                Vector3 direct       = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
                var     bulletTrans  = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
                bulletTrans.position = AttackEffect[j].transform.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direct);
            
                direct       = new Vector3(Mathf.Cos(angle - angleDistance), Mathf.Sin(angle - angleDistance));
                bulletTrans  = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
                bulletTrans.position = AttackEffect[j].transform.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direct);

                direct       = new Vector3(Mathf.Cos(angle + angleDistance), Mathf.Sin(angle + angleDistance));
                bulletTrans  = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
                bulletTrans.position = AttackEffect[j].transform.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direct);
            }
            
            yield return Yielders.Get(0.1f);
        }
    }
}
