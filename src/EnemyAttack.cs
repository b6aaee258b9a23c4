/*
 * Base for enemy attack components. Subclasses override Attack and use BaseBulletPrefab and
 * AttackEffect. IsAttacking acts as a busy flag, and OnDisable clears it so a re-enabled pooled
 * enemy does not start out marked busy.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    [SerializeField] protected GameObject     BaseBulletPrefab;
    [SerializeField] protected ParticleSystem[] AttackEffect;
    public                     bool           IsAttacking;

    public virtual void OnDisable()
    {
        IsAttacking = false;
    }

    public virtual void Attack()
    {
    }

    protected void ActiveAllEfx()
    {
        if (AttackEffect != null && AttackEffect.Length > 0)
        {
            for (int i = 0; i < AttackEffect.Length; i++)
            {
                AttackEffect[i].Play();
            }
        }
    }
}
