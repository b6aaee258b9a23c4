/*
 * Scrolls a background texture along with a ScrollRect. Each scroll change shifts the material's
 * _MainTex offset by how far the content moved since the last change, scaled by _bgSpeed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectLevelPageBg : MonoBehaviour
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private Image _bg;
    [SerializeField] private float _bgSpeed = 0.03f;
    private Vector2 _oldPosition;


    private readonly string _mainTex = "_MainTex";

    private void Awake()
    {
        _oldPosition = _scrollRect.content.position;
    }

    private void OnEnable()
    {
        _scrollRect.onValueChanged.AddListener(delta =>
        {
            // Example: with the old position (0,0) and new position (-100,0), the difference is
            // (100,0), and at a speed of 0.03 this adds (3,0) to the offset.
            _bg.material.SetTextureOffset(_mainTex, (_oldPosition - (Vector2)_scrollRect.content.position) * _bgSpeed + _bg.material.GetTextureOffset(_mainTex));
            _oldPosition = _scrollRect.content.position;
        });
    }

    private void OnDisable()
    {
        _scrollRect.onValueChanged.RemoveAllListeners();
    }

    private void OnDestroy()
    {
        _scrollRect.onValueChanged.RemoveAllListeners();
        _bg.material.SetTextureOffset(_mainTex, Vector2.zero);
    }
}
