using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the UI pages: shows and hides the page's object, and while shown answers the back button
/// (its BackButtonEvent sits on BackButtonController's list).
/// </summary>
public class PageBase : MonoBehaviour
{
    /// <summary>
    /// What going back from this page does; hiding the page unless a page sets otherwise.
    /// </summary>
    public Action PageBaseBackClicked;

    private BackButtonEvent _backButtonEvent;

    public virtual void Awake()
    {
        PageBaseBackClicked = HidePage;
        _backButtonEvent = gameObject.AddComponent<BackButtonEvent>();
        _backButtonEvent.BackEvent = new UnityEvent();
        _backButtonEvent.BackEvent.AddListener(OnBackButtonClicked);
    }

    public void ShowPage()
    {
        gameObject.SetActive(true);
        BackButtonController.AddBack(_backButtonEvent);
    }

    public void HidePage()
    {
        gameObject.SetActive(false);
        BackButtonController.RemoveBack(_backButtonEvent);
    }

    public void OnBackButtonClicked()
    {
        PageBaseBackClicked();
    }
}
