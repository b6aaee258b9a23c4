/*
 * An extension tween animates an Image's width to maxWidth over time and keeps the height in the
 * sprite's aspect ratio; a 2×1 sprite at width 200 gets height 100.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class GameHelperDOTween {


    public static Tween DOSetSizeFollowWidth(this Image img, int maxWidth, float time)
    {
        if (img.sprite == null) return null;
        var rt = img.GetComponent<RectTransform>();
        // With no sprite the method returns null instead of a tween.
        float aspect = img.sprite.bounds.size.y / img.sprite.bounds.size.x;
        return DOVirtual.Float(rt.sizeDelta.x, maxWidth, time, value =>
        {
            rt.sizeDelta = new Vector2(value, value * aspect);
        });
    }
}
