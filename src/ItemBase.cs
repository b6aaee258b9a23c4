using UnityEngine;

/// <summary>
/// An item dropped in play (0 super, 1 bullet level up, 2.. change of ship): shows its sprites from
/// ItemsData, falls slowly and leaves the screen at the bottom; ItemCheckRegion picks it up.
/// </summary>
public class ItemBase : MonoBehaviour
{
    public SpriteRenderer InRender;
    public SpriteRenderer OutRender;
    public float MoveSpeed = 1f;

    private int _id;

    public void SetItem(int id)
    {
        _id = id;
        ItemData data = GameData.Instance.ItemsData.Items[id];
        InRender.sprite = data.InRotate;
        OutRender.sprite = data.OutRotate;
    }

    public int GetId()
    {
        return _id;
    }

    private void Update()
    {
        transform.position += Vector3.down * MoveSpeed * Time.deltaTime;
        if (transform.position.y < -GameConfig.Instance.BulletMoveRangY)
        {
            ItemPool.Pool.Despawn(transform);
        }
    }
}
