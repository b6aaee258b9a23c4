/*
 * On pause, clears pending notifications and schedules one comeback notification at the next 8:00
 * or 20:00 local time, with a random title and message. Resuming only clears them.
 */
using System;
using UnityEngine;
using Sydelio.Notification;

public class NotificationController : MonoBehaviour
{
    public string[] Title;
    public string[] Message;
    private int _notiChannel = 1;
    private int _totalSecondInDay = 24 * 60 * 60;//86400

    private int _timeInDay = 8 * 60 * 60;//28800
    private int _timeInNight = 20 * 60 * 60;//72000
    private void OnApplicationPause(bool isPause)
    {
        Notification.ClearNotifications();
        Notification.CancelNotification(_notiChannel);
        if (isPause)
        {
            CallNotiComeBack();
        }
    }

    public void CallNotiComeBack()
    {
        var currentTime =  Mathf.CeilToInt(float.Parse(DateTime.Now.TimeOfDay.TotalSeconds.ToString()));
        int timeSend = 5;
        // Example: at 10:00 (36000 s) the delay is 72000-36000 = 36000 s, landing at 20:00; at
        // 22:00 (79200 s) it is 28800+86400-79200 = 36000 s, landing at 8:00 the next morning.
        if (currentTime < _timeInDay)
        {
            timeSend = _timeInDay - currentTime;
        }
        else if(currentTime<_timeInNight)
        {
            timeSend = _timeInNight - currentTime;
        }
        else
        {
            timeSend = _timeInDay + _totalSecondInDay - currentTime;
        }
        // The delay is passed in milliseconds.
        Notification.SendNotification(_notiChannel, ((timeSend * 1000)), Title[UnityEngine.Random.Range(0,Title.Length)], Message[UnityEngine.Random.Range(0, Message.Length)],new Color32(0xff,0x44,0x44,0xff));
    }
}
