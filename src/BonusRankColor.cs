/*
 * Sets a bonus row's text and switches the row between full and half opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusRankColor : MonoBehaviour
{
    [SerializeField] private Text _content;
    [SerializeField] private Image _imgBonus;

    private void Reset()
    {
        _content = transform.Find("Bonus").GetComponent<Text>();
        _imgBonus = transform.Find("Image").GetComponent<Image>();
    }

    /// <summary>
    /// True gives alpha 1 and false gives 0.5, applied to both the text and the image.
    /// </summary>
    public void SetState(bool isDisable = true)
    {
        Color c = Color.white;
        c.a = isDisable ? 1f : 0.5f;
        _content.color = c;
        _imgBonus.color = c;
    }

    public void SetContent(string newContent)
    {
        _content.text = newContent;
        // Setting new text always restores full opacity.
        SetState();
    }
}
