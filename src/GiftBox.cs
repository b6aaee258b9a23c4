/*
 * Falling pickup that carries enemy-style HP and lives in the enemy pool. Init sets its speed and
 * scaled HP and tilts it randomly. Update moves it and removes it once it leaves the play area.
 * OnHitBullet subtracts damage. At zero HP it drops coins, spawns its die effect and returns
 * itself to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftBox : MonoBehaviour
{
    [SerializeField]
    private GameObject _dieEffect;
    [SerializeField]
    private GameObject _coinPrefab;
    [SerializeField]
    private float _hp = 5;
    [SerializeField]
    private float _curHp;
    private float _maxHp;

    private Transform _transform;
    private Vector3 _direct;
    private void Awake()
    {
        _transform = transform;
    }

    private void OnEnable()
    {
        // Restores the unscaled HP on every reuse from the pool. Init overrides this when it is
        // called.
        _curHp = _hp;
    }

    public void Init(float speed, float hpScale = 1)
    {
        _direct = speed * Vector3.down;
        // With _hp = 5 and hpScale = 2, both _curHp and _maxHp become 10.
        _curHp = _maxHp = _hp * hpScale;

        // Integer overload, so the tilt is a whole degree from -45 to 44.
        float angle = Random.Range(-45, 45);

        _transform.eulerAngles = new Vector3(0, 0, angle);
    }

    // Update is called once per frame
    void Update()
    {
        _transform.Translate(_direct * Time.deltaTime);
        // Only the bottom and side bounds are checked, so a box above the top edge is never
        // removed.
        if (_transform.position.y < -GameConfig.Instance.BulletMoveRangY || _transform.position.x < -GameConfig.Instance.BulletMoveRangX || _transform.position.x > GameConfig.Instance.BulletMoveRangX)
        {
            LevelManager.Instance.InGameEnemies.Remove(transform);
            EnemyPool.Pool.Despawn(transform);
        }
    }

    public void SetDirect(float speed)
    {
        _direct = speed * Vector3.down;
    }

    public void OnHitBullet(float dam)
    {
        // Ignores hits that arrive after the box has already been despawned.
        if (!gameObject.activeInHierarchy)
            return;

        _curHp -= dam;


        if (_curHp <= 0)
        {
            SpawnCoins();

            LevelManager.Instance.InGameEnemies.Remove(transform);
            if (_dieEffect != null)
                EffectPool.Pool.Spawn(_dieEffect).position = transform.position;

            EnemyPool.Pool.Despawn(transform);
        }

    }

    void SpawnCoins()
    {
        // Integer Range excludes the maximum, so 5 to 10 coins spawn. Each adds 5 to InGameCoin,
        // for a total of 25 to 50.
        int coinNums = Random.Range(5, 11);
        for (int i = 0; i < coinNums; i++)
        {
            Transform coin = ItemPool.Pool.Spawn(_coinPrefab);
            coin.GetComponent<Coin>().InitCoin(PlayerController.Instance.transform, transform.position, new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f)));

            GameController.InGameCoin += 5;
        }
    }
}
