/*
 * Turns on the ScrollRect only when the vertical layout's children are taller than this object's
 * own rect, checked once at Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TurnStateScroll : MonoBehaviour
{
    private ScrollRect _scroll;
    private RectTransform _sizeShow;
    private VerticalLayoutGroup _group;

    private void Start()
    {
        Init();
        SetOnOffScroll();
    }

    private void SetOnOffScroll()
    {
        int length = _group.transform.childCount;
        // The needed height is every child's sizeDelta.y plus the spacing between children. Three
        // 100-high children with spacing 10 need 320, so a 300-high rect turns scrolling on.
        float minHeight = (length - 1) * _group.spacing;
        for (int i = 0; i < length; i++)
        {
            var item = _group.transform.GetChild(i).GetComponent<RectTransform>();
            minHeight += item.sizeDelta.y;
        }

        var isEnough = _sizeShow.rect.height < minHeight;

        // The XOR is true only when the needed state differs from the current one, so nothing is
        // scheduled otherwise.
        if (isEnough ^ _scroll.enabled)
        {
            StartCoroutine(TurnOnOffScroll(isEnough));
        }
    }

    private void Init()
    {
        if (!_scroll)
        {
            _scroll = GetComponent<ScrollRect>();
        }

        if (!_group)
        {
            _group = GetComponentInChildren<VerticalLayoutGroup>();
        }

        if (!_sizeShow)
        {
            _sizeShow = GetComponent<RectTransform>();
        }
    }

    IEnumerator TurnOnOffScroll(bool isTrue)
    {
        // The change is applied after the 0.05 second wait from Yielders.Get.
        yield return Yielders.Get(0.05f);
        _scroll.enabled = isTrue;
    }
}
