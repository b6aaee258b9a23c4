/*
 * Marks a shop tab as active or inactive by switching its background Image between two sprites;
 * CoinShopPage calls these when the tab changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabScript : MonoBehaviour
{
    [SerializeField] private Image _bg;
    [SerializeField] private Sprite _selectedSprite;
    [SerializeField] private Sprite _deselectedSprite;

    public void SetSelected()
    {
        _bg.sprite = _selectedSprite;
    }

    public void SetDeselected()
    {
        _bg.sprite = _deselectedSprite;
    }
}
