using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen (View) shown over a change of screen or while the server is busy.
/// </summary>
public class LoadingPage : MonoBehaviour
{
    public static LoadingPage Instance;

    public GameObject View;
    private const float ShowTime = 0.5f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the loading screen, runs onLoaded once it covers the screen, then hides it.
    /// </summary>
    public void Loading(Action onLoaded)
    {
        StartCoroutine(LoadingRoutine(onLoaded));
    }

    private IEnumerator LoadingRoutine(Action onLoaded)
    {
        OnLoading();
        yield return new WaitForSeconds(ShowTime);
        onLoaded();
        yield return new WaitForSeconds(ShowTime);
        OnHideLoadingCompleted();
    }

    public void OnLoading()
    {
        View.SetActive(true);
    }

    public void OnHideLoadingCompleted()
    {
        View.SetActive(false);
    }
}
