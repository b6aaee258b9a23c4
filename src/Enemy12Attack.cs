/*
 * Runs a timed four-laser attack with EnemyLaser objects. OnEnable hides all four, and Attack
 * starts the sequence only when IsAttacking is clear. The sequence shows the lasers for 3 seconds,
 * hides them, then waits 2 more seconds before allowing another attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy12Attack : EnemyAttack
{
    [SerializeField] private EnemyLaser _line1;
    [SerializeField] private EnemyLaser _line2;
    [SerializeField] private EnemyLaser _line3;
    [SerializeField] private EnemyLaser _line4;

    private void OnEnable()
    {
        _line1.gameObject.SetActive(false);
        _line2.gameObject.SetActive(false);
        _line3.gameObject.SetActive(false);
        _line4.gameObject.SetActive(false);
    }

    public override void Attack()
    {
        // Returning early while the 5-second cycle runs stops overlapping coroutines from stacking
        // extra laser tweens.
        if (IsAttacking) return;

        StartCoroutine(SpawnNormalBullet());
    }

    private IEnumerator SpawnNormalBullet()
    {
        IsAttacking = true;
        _line1.ShowLaser();
        _line2.ShowLaser();
        _line3.ShowLaser();
        _line4.ShowLaser();

        yield return Yielders.Get(3);
        _line1.gameObject.SetActive(false);
        _line2.gameObject.SetActive(false);
        _line3.gameObject.SetActive(false);
        _line4.gameObject.SetActive(false);
        yield return Yielders.Get(2);
        IsAttacking = false;
    }
}
