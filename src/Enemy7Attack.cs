/*
 * Single-laser attack. Attack starts the LaserScript's ShowLaser coroutine on this component
 * unless one is running, and IsAttacking blocks repeats for 5 seconds. OnDisable resets
 * IsAttacking through the base class and kills any tweens held in _tweens.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Enemy7Attack : EnemyAttack
{
    [SerializeField] private LaserScript _laser;
    private List<Tween> _tweens = new List<Tween>();

    private void OnEnable()
    {
    }

    public override void Attack()
    {
        if (IsAttacking) return;
        StartCoroutine(SpawnNormalBullet());
    }

    private IEnumerator SpawnNormalBullet()
    {
        IsAttacking = true;
        StartCoroutine(_laser.ShowLaser());

        yield return Yielders.Get(5);

        IsAttacking = false;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        foreach (Tween tween in _tweens)
        {
            tween.Kill();
        }

        _tweens.Clear();
    }
}
