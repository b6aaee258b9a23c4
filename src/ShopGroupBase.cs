/*
 * Base class for shop groups. It holds the item template, whose parent receives the copies, and
 * ItemClicked does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class ShopGroupBase : MonoBehaviour
{
    [SerializeField] protected GameObject ItemPrefab;

    public virtual void ItemClicked(GameObject o)
    {
    }
}
