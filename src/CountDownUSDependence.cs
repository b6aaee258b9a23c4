/*
 * Shows a countdown to a fixed deadline in a text field. The remaining time is recomputed from the
 * clock at start and on resume, and the countdown restarts then. The text is cleared when the
 * countdown completes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Globalization;

public class CountDownUSDependence : MonoBehaviour
{
    public Text TxtShow;
    public LocalCountDown Local;

    private void Awake()
    {
        Local.OnTick += () =>
        {
            TxtShow.text = Local.GetTime();
        };
        Local.OnComplete += () =>
        {
            TxtShow.text = string.Empty;
        };
    }

    private void Start()
    {
        Local.StopAllCoroutines();
        Local.MaxTime = GetTime();
        Local.StartCountDown(true);
    }

    private void OnApplicationPause(bool isPause)
    {
        // Only on resume, because the clock moved on while the app was paused.
        if (!isPause)
        {
            Local.StopAllCoroutines();
            Local.MaxTime = GetTime();
            Local.StartCountDown(true);
        }
    }
    
    [ContextMenu("test time")]

    public int GetTime()
    {
        DateTime curDate = DateTime.Now;
        DateTime cycleTime = DateTime.ParseExact("5/7/2018", "d/M/yyyy", CultureInfo.InvariantCulture);
        // Fractional seconds are truncated toward zero, and the result turns negative once the
        // deadline has passed.
        int left = (int)(cycleTime - curDate).TotalSeconds;
        return left;
    }
}
