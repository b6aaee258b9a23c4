using DG.Tweening;
using UnityEngine;

/// <summary>
/// A coin from a broken gift box: pops out around the box, then flies to the ship and is gone
/// (GiftBox counts its coin; ItemCheckRegion takes it when it comes near the ship).
/// </summary>
public class Coin : MonoBehaviour
{
    public float PopTime = 0.4f;
    public float FlySpeed = 6f;
    public float FlyAcceleration = 10f;

    private Transform _target;
    private bool _isFlying;
    private float _speed;

    private void OnDisable()
    {
        transform.DOKill();
        _isFlying = false;
    }

    public void InitCoin(Transform target, Vector3 position, Vector3 randomOffset)
    {
        _target = target;
        _isFlying = false;
        _speed = FlySpeed;
        transform.position = position;
        transform.DOMove(position + randomOffset, PopTime).SetEase(Ease.OutQuad).OnComplete(() => { _isFlying = true; });
    }

    private void Update()
    {
        if (!_isFlying) return;

        _speed += FlyAcceleration * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, _target.position, _speed * Time.deltaTime);
        if ((transform.position - _target.position).magnitude < 0.01f)
        {
            ItemPool.Pool.Despawn(transform);
        }
    }
}
