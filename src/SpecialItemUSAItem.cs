using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack of the USA special offer: its icon, content and price.
/// </summary>
public class SpecialItemUSAItem : MonoBehaviour
{
    public Image Icon;
    public Text TxtContent;
    public Text TxtPrice;

    private SpecialUSA _package;

    public SpecialUSA Package
    {
        get { return _package; }
        set
        {
            _package = value;
            Icon.sprite = _package.Icon;
            TxtContent.text = _package.Content;
            TxtPrice.text = "$ " + _package.Price;
        }
    }
}
