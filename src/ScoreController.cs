/*
 * Shows a score as world-space text that grows, shrinks slightly, rises, fades, and then returns
 * to ScoreJumpPool. Each tween starts in the previous one's OnComplete, so the steps run strictly
 * in order.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class ScoreController : MonoBehaviour {

    [SerializeField]
    TextMesh _text;
    [SerializeField]
    MeshRenderer _mesh;

    Transform _trans;
    /// <summary>
    /// Unity's Reset and the context menu both fill the serialized references from this object's
    /// components.
    /// </summary>
    [ContextMenu("Set start variable")]
    public void Reset()
    {
        _text = GetComponent<TextMesh>();
        _mesh = GetComponent<MeshRenderer>();
    }

    void Awake()
    {
        _trans = transform;
    }

    public void ViewScore(Vector2 startpos , int score)
    {
        _text.text = score.ToString();
        _mesh.material.color = Color.white;
        _trans.position = startpos;
        // Starts from zero scale so the first tween grows it from nothing.
        _trans.localScale = Vector3.one * 0;
        _trans.DOScale(0.17f, 2).SetSpeedBased().OnComplete(delegate
        {
            _trans.DOScale(0.1f, 0.5f).SetSpeedBased().OnComplete(delegate
            {
                _trans.DOMoveY(1.5f ,5).SetRelative().SetSpeedBased().SetEase(Ease.OutBack).OnComplete(delegate 
                {
                    _mesh.material.DOFade(0, 0.6f).OnComplete(delegate
                    {
                        // Despawns only if the pool still counts this object as spawned.
                        if(ScoreJumpPool.Pool.IsSpawned(_trans))ScoreJumpPool.Pool.Despawn(_trans);
                    });
                });
            });
        });
    }
}
