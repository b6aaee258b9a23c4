/*
 * Limits rewarded videos. NumberItem holds the reward for each watch, and _numberSeen counts
 * watches, saved in PlayerPrefs under "Current" plus the object name. _counterSub is the cooldown
 * between videos, and _counter is the window after which the count resets to zero. StartCount
 * records a watch and starts whichever timers are idle; Cancel undoes one watch.
 */
using UnityEngine;
using System;

public class LocalCountDownForCurrency : MonoBehaviour
{
    public int[] NumberItem;

    [SerializeField] int _numberSeen;

    [SerializeField] LocalCountDown _counter, _counterSub;

    public bool IsFinish => _counter.Done;

    public bool CanWatch => _counterSub.Done && _numberSeen < NumberItem.Length;

    public void Reset()
    {
        // Reset runs when the component is added or reset in the editor; the sub counter must sit
        // on the first child.
        _counter = GetComponent<LocalCountDown>();
        _counterSub = transform.GetChild(0).GetComponent<LocalCountDown>();
    }
    /// <summary>
    /// Example: NumberItem {10,20,30} gives 10, 20, then 30; after three watches GetCurrent is 0
    /// and CanWatch is false.
    /// </summary>
    public int GetCurrent => _numberSeen < NumberItem.Length ? NumberItem[_numberSeen] : 0;

    private void Start()
    {
        _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
    }


    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            PlayerPrefs.SetInt("Current" + name, _numberSeen);
        }
        else
            _numberSeen = PlayerPrefs.GetInt("Current" + name, 0);
    }

    void OnDestroy()
    {
        PlayerPrefs.SetInt("Current" + name, _numberSeen);
    }

    public void WatchVideo()
    {
        if (CanWatch)
        {
            _counterSub.StartCountDown(true);
        }
    }

    public void SetAction(Action<bool, int> whenSubFinish, Action<int> setNewValue,
        Action<string> onTick = null)
    {
        _counterSub.OnStateChanged += () =>
        {
            whenSubFinish(_counterSub.Done, GetCurrent);
        };

        _counterSub.OnTick += () =>
        {
            onTick?.Invoke("Next video in: " + _counterSub.GetTime());
        };
        
        _counter.OnComplete += () =>
        {
            // Needs at least one entry in NumberItem.
            setNewValue(NumberItem[0]);
            _numberSeen = 0;
        };
    }

    public void LoadData()
    {
        _counterSub.LoadData();
        _counter.LoadData();
    }

    public void StartCount()
    {
        _numberSeen++;
        if (_counter.Done)
        {
            _counter.StartCountDown(true);
        }

        if (_counterSub.Done)
        {
            _counterSub.StartCountDown(true);
        }
    }

    public void Cancel()
    {
        _numberSeen--;
        PlayerPrefs.SetInt("Current" + name, _numberSeen);

        _counterSub.StopImmediately();
        if (_numberSeen == 0)
            _counter.StopImmediately();
    }
}
