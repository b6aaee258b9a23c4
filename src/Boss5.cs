/*
 * Runs the fifth boss's attack pattern: Update keeps two aim targets on the player, and AttackLoop
 * keeps choosing and running one of three attack coroutines. Attacks one and two fire pooled
 * bullet fans from the left and right emitters, while attack three spawns one prefab at the middle
 * emitter. Attack two raises a flag that Update reads to decide whether the arm target follows the
 * player.
 */
using UnityEngine;
using System.Collections;

public class Boss5 : Boss
{
    #region Public Properties

    [Header("BULLET")]
    [SerializeField] Transform _bulletPrefab;

    [SerializeField] Transform _bulletAttack3;

    [Header("SPIN")]
    [SerializeField] Transform _targetEye;
    [SerializeField] Transform _targetArm;

    #endregion

    #region Serialize Fields

    [SerializeField] Transform _leftAttack;

    [SerializeField] Transform _rightAttack;

    [SerializeField] Transform _middleAttack;

    #endregion

    #region Public Methods

    public override void Update()
    {
        base.Update();

        // The eye target tracks the player every frame, but the arm target follows only while
        // attack two runs and is otherwise parked at (0, -10, 0).
        _targetEye.position = PlayerController.Instance.transform.position;
        if (_isAttack2)
        {
            _targetArm.position = PlayerController.Instance.transform.position;
        }
        else
        {
            _targetArm.position = Vector3.down*10;
        }
    }

    /// <summary>
    /// Picks attack 0, 1 or 2 without repeating the previous choice, redrawing until it differs, so
    /// it always alternates between at least two attacks. Each yield return waits for the whole
    /// nested attack coroutine to finish before the next pick; the loop never ends on its own.
    /// </summary>
    public override IEnumerator AttackLoop()
    {
        var random = 0;
        var lastAttackIndex = -1;
        while (true)
        {
            random = Random.Range(0, 3);
            while (random == lastAttackIndex)
            {
                random = Random.Range(0, 3);
            }

            lastAttackIndex = random;

            if (random == 0)
            {
                yield return Attack1();
            }
            else if (random == 1)
            {
                yield return Attack2();
            }
            else if (random == 2)
            {
                yield return Attack3();
            }
        }
    }

    private IEnumerator Attack1()
    {
        var w = Yielders.Get(0.3f);
        var diffAngle = 60f;
        var numberBullet = 9;
        // 120 degrees spread over 8 gaps gives 15 degrees, so the nine bullets go from -150 to -30
        // degrees with -90 straight down.
        var anglePerBullet = (diffAngle * 2) / (numberBullet - 1);

        for (int i = 0; i < 2; i++)
        {
            Anim.state.SetAnimation(1, Attack1Anim,
                false); // Attack1

            var startPosFire = -90f - diffAngle;
            var direction = Vector2.zero;
            direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
            direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);

            // Firing happens 0.818 seconds after the animation starts.
            yield return Yielders.Get(0.8181818f);

            for (int a = 0; a < numberBullet; a++)
            {
                var bulletTrans = EnemyBulletPool.Pool.Spawn(_bulletPrefab);
                bulletTrans.position = _leftAttack.position;
                // Both emitters use the same direction, so each step yields two parallel bullets
                // rather than mirrored ones.
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized, true);

                bulletTrans = EnemyBulletPool.Pool.Spawn(_bulletPrefab);
                bulletTrans.position = _rightAttack.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized, true);

                startPosFire += anglePerBullet;
                direction.y = Mathf.Sin(startPosFire * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startPosFire * Mathf.Deg2Rad);
            }

            yield return w;
        }

        // After both volleys, track 1 is blended out over 0.5 seconds and the boss rests two
        // seconds before the next attack.
        Anim.state.SetEmptyAnimation(1, 0.5f);
        yield return Yielders.Get(2f);
    }

    /// <summary>
    /// Set only for the length of Attack2 and read by Update to steer the arm target.
    /// </summary>
    private bool _isAttack2;

    private IEnumerator Attack2()
    {
        _isAttack2 = true;
        var w = Yielders.Get(0.3f);
        var diffAngle = 15f;
        var numberBullet = 3;
        // 30 degrees over 2 gaps gives 15, so each emitter fires at aim minus 15, aim, and aim
        // plus 15 degrees.
        var anglePerBullet = (diffAngle * 2f) / (numberBullet - 1);
        var playerTrans = PlayerController.Instance.transform;

        for (int i = 0; i < 2; i++)
        {
            Anim.state.SetAnimation(1, Attack1Anim,
                false); // Attack1

            var direction = Vector2.zero;
            yield return Yielders.Get(0.8181818f);

            // Each emitter aims at the player's position after the wait, so the second volley
            // re-aims at wherever the player has moved.
            var directionLeft = playerTrans.position - _leftAttack.position;
            var startAngleLeft = Mathf.Atan2(directionLeft.y, directionLeft.x) * Mathf.Rad2Deg - diffAngle;

            var directionRight = playerTrans.position - _rightAttack.position;
            var startAngleRight = Mathf.Atan2(directionRight.y, directionRight.x) * Mathf.Rad2Deg - diffAngle;

            for (int a = 0; a < numberBullet; a++)
            {
                direction.y = Mathf.Sin(startAngleLeft * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startAngleLeft * Mathf.Deg2Rad);

                var bulletTrans = EnemyBulletPool.Pool.Spawn(_bulletPrefab);
                bulletTrans.position = _leftAttack.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized, true);

                direction.y = Mathf.Sin(startAngleRight * Mathf.Deg2Rad);
                direction.x = Mathf.Cos(startAngleRight * Mathf.Deg2Rad);
                bulletTrans = EnemyBulletPool.Pool.Spawn(_bulletPrefab);
                bulletTrans.position = _rightAttack.position;
                bulletTrans.GetComponent<EnemyBulletMoveDirect>().SetDirect(direction.normalized, true);

                startAngleLeft += anglePerBullet;
                startAngleRight += anglePerBullet;
            }

            yield return w;
        }

        Anim.state.SetEmptyAnimation(1, 0.5f);
        // Unlike Attack1, no rest follows, so the next attack starts right away.
        _isAttack2 = false;
    }

    private IEnumerator Attack3()
    {
        var w = Yielders.Get(3f);
        Anim.state.SetAnimation(1, Attack3Anim,
            false);

        yield return Yielders.Get(1.00662f);
        // Only a single bullet is spawned, and its movement is not set here.
        var bullet = EnemyBulletPool.Pool.Spawn(_bulletAttack3);
        bullet.position = _middleAttack.position;

        // Waits three seconds before clearing the animation.
        yield return w;

        Anim.state.SetEmptyAnimation(1, 0.5f);
    }
    #endregion
}
