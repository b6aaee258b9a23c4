/*
 * Moves like a straight bullet while stretching its line renderer's end along local y at the
 * bullet's speed until it reaches _distance; each enable resets the end to zero.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyLaserBullet : EnemyBulletMoveDirect
{
    [SerializeField]
    private LineRenderer _line;
    [SerializeField]
    private float _distance;

    public override void OnEnable()
    {
        _line.SetPosition(1, Vector3.zero);
    }

    public override void Update()
    {
        base.Update();
        var pos = _line.GetPosition(1);

        // The length can overshoot _distance by up to one frame's step.
        if (pos.magnitude < _distance)
        {
            var add = _moveDirect.magnitude * Time.deltaTime;
            pos.y += add;
            _line.SetPosition(1, pos);
        }
    }
}
