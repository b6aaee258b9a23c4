using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The praise shown between waves: one status text picked at random, shown for a moment.
/// </summary>
public class StatusController : MonoBehaviour
{
    public Text TxtStatus;
    public string[] Statuses = { "PERFECT!", "EXCELLENT!", "AWESOME!", "GREAT!" };
    public float ShowTime = 1.5f;

    public void ViewRandomStatus()
    {
        gameObject.SetActive(true);
        TxtStatus.text = Statuses[Random.Range(0, Statuses.Length)];
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        yield return Yielders.Get(ShowTime);
        gameObject.SetActive(false);
    }
}
