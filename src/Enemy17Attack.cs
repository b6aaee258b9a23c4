/*
 * Fires a downward fan of _numberLevel bullets from every attack effect after a 0.8 second
 * wind-up. The bullets are spread evenly across ±_diffAngle around straight down.
 */
using System.Collections;
using UnityEngine;

public class Enemy17Attack : EnemyAttack
{
    [SerializeField] private int _numberLevel = 5;
    [SerializeField] private float _diffAngle = 60;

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
        // Each bullet gets an equal slice of the 2·_diffAngle arc and sits at the centre of its
        // slice. With 60 and 5, slices are 24 degrees and the angles run -138, -114, -90, -66,
        // -42.
        float anglePerBullet = (_diffAngle * 2) / _numberLevel;

        for (int j = 0; j < AttackEffect.Length; j++)
        {
            float angle    = -90f - _diffAngle + anglePerBullet / 2;
            Vector2 direct = Vector2.zero;
            direct.y = Mathf.Sin(angle * Mathf.Deg2Rad);
            direct.x = Mathf.Cos(angle * Mathf.Deg2Rad);
            for (int i = 0; i < _numberLevel; i++)
            {
                var bulletTrans = EnemyBulletPool.Pool.Spawn(BaseBulletPrefab);
                bulletTrans.position = AttackEffect[j].transform.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direct.normalized);
                angle     += anglePerBullet;
                direct.y = Mathf.Sin(angle * Mathf.Deg2Rad);
                direct.x = Mathf.Cos(angle * Mathf.Deg2Rad);
            }
        }
    
        yield return Yielders.Get(2f);
    }
}
