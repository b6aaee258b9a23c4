/*
 * Uses the same four-laser gate as Enemy12Attack but with LaserScript objects. Each laser is
 * activated and its ShowLaser coroutine is started on this component. IsAttacking stays set for 5
 * seconds. The lasers are hidden only in OnEnable, not at the end of the attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy13Attack : EnemyAttack
{
    [SerializeField] private LaserScript _line1;
    [SerializeField] private LaserScript _line2;
    [SerializeField] private LaserScript _line3;
    [SerializeField] private LaserScript _line4;

    private void OnEnable()
    {
        _line1.gameObject.SetActive(false);
        _line2.gameObject.SetActive(false);
        _line3.gameObject.SetActive(false);
        _line4.gameObject.SetActive(false);
    }

    public override void Attack()
    {
        if (IsAttacking) return;

        StartCoroutine(SpawnNormalBullet());
    }

    private IEnumerator SpawnNormalBullet()
    {
        IsAttacking = true;
        _line1.gameObject.SetActive(true);
        _line2.gameObject.SetActive(true);
        _line3.gameObject.SetActive(true);
        _line4.gameObject.SetActive(true);
        // These coroutines run on this component, not on the lasers, so disabling this object
        // stops them.
        StartCoroutine(_line1.ShowLaser());
        StartCoroutine(_line2.ShowLaser());
        StartCoroutine(_line3.ShowLaser());
        StartCoroutine(_line4.ShowLaser());

        yield return Yielders.Get(5);

        IsAttacking = false;
    }
}
