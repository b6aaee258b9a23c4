/*
 * Fires a three-way spread from every attack effect at once after a 0.8 second wind-up. One bullet
 * goes straight down and two are tilted 15 degrees either side. Each bullet is also rotated on z.
 */
using System.Collections;
using UnityEngine;

public class Enemy3Attack : EnemyAttack
{
    private Vector3 _direct1 = Vector3.down;
    private Vector3 _direct2 = new Vector3(-0.3f, 1);
    private Vector3 _direct3 = new Vector3(0.3f, 1);

    private void Awake()
    {
        // Awake overwrites the field initialisers, so the vectors returned by GameHelper.Rotate
        // are the ones the attack actually uses.
        _direct2 = GameHelper.Rotate(_direct1, 15);
        _direct3 = GameHelper.Rotate(_direct1, -15);
    }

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

        for (int j = 0; j < AttackEffect.Length; j++)
        {
            var bulletTrans = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bulletTrans.position = AttackEffect[j].transform.position;
            bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct1);
            // The z rotations -90, -105 and -75 are fixed values, not derived from the direction
            // vectors. Changing the ±15 in Awake leaves them as they are.
            bulletTrans.eulerAngles = new Vector3(0, 0, -90);
            
            bulletTrans          = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bulletTrans.position = AttackEffect[j].transform.position;
            bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct3);
            bulletTrans.eulerAngles = new Vector3(0, 0, -105);

            bulletTrans = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
            bulletTrans.position = AttackEffect[j].transform.position;
            bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(_direct2);
            bulletTrans.eulerAngles = new Vector3(0, 0, -75);
        }
    }
}
