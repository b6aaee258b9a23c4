/*
 * Each time the object is enabled, its sprite is reset to opaque white and faded to zero alpha
 * after a delay; disabling kills that tween.
 */
using DG.Tweening;
using UnityEngine;

public class DelayFade : MonoBehaviour
{
    [SerializeField]
    private float _delayTime = 5;
    [SerializeField]
    private float _fadeDuration = 0.3f;

    private SpriteRenderer _render;
    private Tween _t;
    void Awake()
    {
        _render = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        _render.color = Color.white;
        _t = _render.DOFade(0, _fadeDuration).SetDelay(_delayTime);
    }

    void OnDisable()
    {
        if (_t != null) _t.Kill();
    }
}
