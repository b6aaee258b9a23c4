using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cache of WaitForSeconds by duration, so coroutines can yield the same wait again without a new one each time.
/// </summary>
public static class Yielders
{
    private static readonly Dictionary<float, WaitForSeconds> _waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!_waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            _waits.Add(seconds, wait);
        }
        return wait;
    }
}
