using System;
using UnityEngine;

/// <summary>
/// A countdown of MaxTime seconds whose end time is kept in PlayerPrefs (under this object's name),
/// so it keeps running while the game is closed and across restarts.
/// </summary>
public class LocalCountDown : MonoBehaviour
{
    public int MaxTime;
    public bool Done = true;
    /// <summary>
    /// How many more whole periods of MaxTime had passed after the saved end time when LoadData ran
    /// (the game was closed). The completion at the end time itself is still raised by OnComplete.
    /// </summary>
    public int MultiTimeCount;

    public Action OnComplete;
    public Action OnTick;
    public Action OnStateChanged;

    private DateTime _endTime;
    private float _timeLeft;
    private int _shownSecond;

    private string Key
    {
        get { return "CountDown" + name; }
    }

    private void Awake()
    {
        LoadData();
    }

    private void Update()
    {
        if (Done)
        {
            return;
        }

        // Frame time counts down in play; the saved end time counts while the game was away.
        _timeLeft -= Time.unscaledDeltaTime;
        if (_timeLeft <= 0 || DateTime.Now >= _endTime)
        {
            Complete();
            return;
        }

        int second = Mathf.CeilToInt(_timeLeft);
        if (second != _shownSecond)
        {
            _shownSecond = second;
            if (OnTick != null)
            {
                OnTick();
            }
        }
    }

    public void LoadData()
    {
        bool wasDone = Done;
        MultiTimeCount = 0;
        string saved = PlayerPrefs.GetString(Key);
        if (saved == string.Empty)
        {
            Done = true;
        }
        else
        {
            _endTime = new DateTime(long.Parse(saved));
            _timeLeft = (float)(_endTime - DateTime.Now).TotalSeconds;
            if (_timeLeft < 0 && MaxTime > 0)
            {
                MultiTimeCount = (int)(-_timeLeft / MaxTime);
            }
            _shownSecond = -1;
            Done = false;
        }

        if (wasDone != Done && OnStateChanged != null)
        {
            OnStateChanged();
        }
    }

    public void StartCountDown(bool restart)
    {
        if (!restart && !Done)
        {
            return;
        }

        _endTime = DateTime.Now.AddSeconds(MaxTime);
        _timeLeft = MaxTime;
        _shownSecond = -1;
        PlayerPrefs.SetString(Key, _endTime.Ticks.ToString());
        Done = false;
        if (OnStateChanged != null)
        {
            OnStateChanged();
        }
    }

    /// <summary>
    /// Stops without completing: OnComplete is not raised.
    /// </summary>
    public void StopImmediately()
    {
        bool wasDone = Done;
        Done = true;
        MultiTimeCount = 0;
        PlayerPrefs.SetString(Key, string.Empty);
        if (!wasDone && OnStateChanged != null)
        {
            OnStateChanged();
        }
    }

    /// <summary>
    /// The time left as mm:ss, or hh:mm:ss from an hour up.
    /// </summary>
    public string GetTime()
    {
        int seconds = Done ? 0 : Mathf.CeilToInt(_timeLeft);
        if (seconds < 0)
        {
            seconds = 0;
        }
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        return time.TotalHours >= 1
            ? string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
            : string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    private void Complete()
    {
        StopImmediately();
        if (OnComplete != null)
        {
            OnComplete();
        }
    }
}
