using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's laser beam along its right side: a thin warning line first, then the full beam, which hits
/// the player's ship (tag P) it crosses, then it hides. Runs as a coroutine of the one who fires it.
/// </summary>
public class LaserScript : MonoBehaviour
{
    public float WarningTime = 1f;
    public float FireTime = 2f;
    public float Length = 15f;
    public float WarningWidth = 0.05f;
    public float FireWidth = 0.3f;

    private LineRenderer _line;

    private void Awake()
    {
        _line = GetComponent<LineRenderer>();
    }

    public IEnumerator ShowLaser()
    {
        gameObject.SetActive(true);
        _line.SetPosition(1, new Vector3(Length, 0f));

        _line.widthMultiplier = WarningWidth;
        yield return Yielders.Get(WarningTime);

        _line.widthMultiplier = FireWidth;
        float timer = 0f;
        while (timer < FireTime)
        {
            var hits = Physics2D.LinecastAll(transform.position, transform.position + transform.right * Length);
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform.CompareTag("P"))
                {
                    PlayerController.Instance.HitPlayer();
                }
            }
            timer += Time.deltaTime;
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
