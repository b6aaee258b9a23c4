using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress through the daily rewards (one day a calendar day), kept in PlayerPrefs as JSON.
/// </summary>
[Serializable]
public class UserDailyRewardInfor
{
    public int CurIndex;
    public List<UserDailyRewardDay> Days = new List<UserDailyRewardDay>();

    private string _dailyRewardData = "_dailyRewardData";

    /// <summary>
    /// Once the current day was claimed and midnight has passed since, the next day becomes current.
    /// After the last day of DailyRewardData it starts again at the first, with every day unclaimed.
    /// </summary>
    public void LoadData()
    {
        string json = PlayerPrefs.GetString(_dailyRewardData);
        if (json != string.Empty)
        {
            JsonUtility.FromJsonOverwrite(json, this);
        }

        int numberDays = GameData.Instance.DailyRewardData.Items.Count;
        while (Days.Count < numberDays)
        {
            Days.Add(new UserDailyRewardDay());
        }

        if (Days[CurIndex].Claimed != 0 && Days[CurIndex].Claimed < Today())
        {
            CurIndex++;
            if (CurIndex >= numberDays)
            {
                CurIndex = 0;
                for (int i = 0; i < Days.Count; i++)
                {
                    Days[i].Claimed = 0;
                }
            }
            SaveData();
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(_dailyRewardData, JsonUtility.ToJson(this));
    }

    /// <summary>
    /// True while today's reward can still be claimed.
    /// </summary>
    public bool CheckCurDay()
    {
        return Days[CurIndex].Claimed == 0;
    }

    public void SetClaimed()
    {
        Days[CurIndex].Claimed = Today();
    }

    private static int Today()
    {
        DateTime today = DateTime.Today;
        return today.Year * 10000 + today.Month * 100 + today.Day;
    }
}
