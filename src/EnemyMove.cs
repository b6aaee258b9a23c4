using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves an enemy: along its wave path into its grid cell, around a path in a loop, along a path and away,
/// and its dive at the player's ship and back.
/// </summary>
public class EnemyMove : MonoBehaviour
{
    public bool IsAttacking;
    public float AttackMoveSpeed = 5f;

    private bool _moveDone;
    private Action _onMoveDone;

    private void OnEnable()
    {
        _moveDone = false;
        _onMoveDone = null;
        IsAttacking = false;
    }

    private void OnDisable()
    {
        // An enemy killed on its way still counts as a finished move, or its wave would wait for it forever.
        MoveDone(_onMoveDone);
        Transform viewObj = GetComponent<EnemyBase>().ViewObj;
        viewObj.DOKill();
        viewObj.localPosition = Vector3.zero;
        IsAttacking = false;
    }

    /// <summary>
    /// After the delay, flies the path (its last point is the enemy's cell in the grid) and stays there.
    /// </summary>
    public void MoveAppear(List<Vector3> path, float speed, Cell cell, float delay, Action onDone)
    {
        MovePath(path, speed, delay, onDone).OnComplete(() => MoveDone(onDone));
    }

    /// <summary>
    /// After the delay, flies the path over and over; onDone tells the first round is flown.
    /// </summary>
    public void MoveLoop(List<Vector3> path, float speed, Cell cell, float delay, Action onDone)
    {
        MovePath(path, speed, delay, onDone).OnComplete(() =>
        {
            if (!gameObject.activeInHierarchy) return;
            MoveDone(onDone);
            MoveLoop(path, speed, cell, 0f, onDone);
        });
    }

    /// <summary>
    /// After the delay, flies the path once and leaves the wave at its end.
    /// </summary>
    public void MoveAndDestroyOnFinish(List<Vector3> path, float speed, Cell cell, float delay, Action onDone)
    {
        MovePath(path, speed, delay, onDone).OnComplete(() =>
        {
            if (!gameObject.activeInHierarchy) return;
            MoveDone(onDone);
            LevelManager.Instance.InGameEnemies.Remove(transform);
            EnemyPool.Pool.Despawn(transform);
        });
    }

    /// <summary>
    /// Dives at the ship where it is now, then flies back to its place in the wave.
    /// </summary>
    public void MoveAttackPlayer(Ease ease)
    {
        IsAttacking = true;
        Transform viewObj = GetComponent<EnemyBase>().ViewObj;
        Vector3 target = PlayerController.Instance.transform.position;
        viewObj.DOMove(target, AttackMoveSpeed).SetSpeedBased().SetEase(ease).OnComplete(() =>
        {
            viewObj.DOMove(transform.position, AttackMoveSpeed).SetSpeedBased().SetEase(ease).OnComplete(() =>
            {
                viewObj.localPosition = Vector3.zero;
                IsAttacking = false;
            });
        });
    }

    private Tween MovePath(List<Vector3> path, float speed, float delay, Action onDone)
    {
        _onMoveDone = onDone;
        transform.position = path[0];
        return transform.DOPath(path.ToArray(), speed, PathType.Linear, PathMode.Full3D, 10, null).SetSpeedBased().SetEase(Ease.Linear).SetDelay(delay);
    }

    // LevelManager counts one finished move per enemy, so a looping enemy tells only its first round.
    private void MoveDone(Action onDone)
    {
        if (_moveDone) return;
        _moveDone = true;
        onDone?.Invoke();
    }
}
