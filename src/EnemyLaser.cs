/*
 * A laser that grows from zero to 15 units along its local right axis over 2 seconds while its
 * width rises to 0.3. On each tween step, a linecast over the current length calls HitPlayer for
 * every hit tagged P. The tweens are tracked so that OnDisable kills them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyLaser : MonoBehaviour
{
    [SerializeField] private LineRenderer _laser;
    [SerializeField] private LayerMask    _layerMask;
    private                  float        _currentLengthLaser;
    private List<Tween> _tweens = new List<Tween>();

    private void Awake()
    {
        _laser = GetComponent<LineRenderer>();
    }

    private void OnEnable()
    {
        
    }

    void OnDisable()
    {
        foreach (Tween tween in _tweens)
        {
            tween.Kill();
        }

        _tweens.Clear();
    }

    public void ShowLaser()
    {
        gameObject.SetActive(true);
        Vector3 position = Vector3.zero;
        _tweens.Add(DOVirtual.Float(0, 15f, 2, (value) =>
        {
            // The whole current length is checked on every step, so HitPlayer keeps being called
            // while the player stays in the beam, not only when the tip reaches them.
            var hits = Physics2D.LinecastAll(transform.position, transform.position + transform.right * value, _layerMask);
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform.CompareTag("P"))
                {
                    PlayerController.Instance.HitPlayer();
                }
            }

            _currentLengthLaser = value;
            position.x          = value;
            _laser.SetPosition(1, position);
        }).SetEase(Ease.Linear));
        
        // Width is reset to zero so the beam grows from nothing instead of starting at its
        // previous width.
        _laser.widthMultiplier = 0;
        _tweens.Add(DOVirtual.Float(0, 0.3f, 2, (value) => { _laser.widthMultiplier = value;}).SetEase(Ease.Linear));
    }
}
