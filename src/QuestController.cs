using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions and achievements: counts what the player does by TypeQuest, pays a finished one when
/// claimed, and keeps the counts in PlayerPrefs.
/// </summary>
public class QuestController : MonoBehaviour
{
    public static QuestController Instance;

    public MissionData MissionData;
    public AchievementData AchievementData;

    /// <summary>
    /// The missions on offer, with their progress in MissionProgress at the same index.
    /// </summary>
    public List<MissionInfo> CurrentMission;
    public List<CurrentMission> MissionProgress;
    /// <summary>
    /// The progress of each achievement of AchievementData.Infos, at the same index.
    /// </summary>
    public List<AchiveGameData> AchieveProgress;

    private string _missionData = "_missionProgress";
    private string _achieveData = "_achieveProgress";

    private void Awake()
    {
        Instance = this;
        LoadData();
    }

    private void LoadData()
    {
        CurrentMission = MissionData.Infos;

        string json = PlayerPrefs.GetString(_missionData);
        MissionProgress = json == string.Empty ? new List<CurrentMission>() : JsonHelper.FromJson<CurrentMission>(json);
        for (int i = MissionProgress.Count; i < CurrentMission.Count; i++)
        {
            MissionProgress.Add(new CurrentMission(CurrentMission[i].Type));
        }

        json = PlayerPrefs.GetString(_achieveData);
        AchieveProgress = json == string.Empty ? new List<AchiveGameData>() : JsonHelper.FromJson<AchiveGameData>(json);
        for (int i = AchieveProgress.Count; i < AchievementData.Infos.Count; i++)
        {
            AchieveProgress.Add(new AchiveGameData(AchievementData.Infos[i].Type));
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(_missionData, JsonHelper.ToJson(MissionProgress));
        PlayerPrefs.SetString(_achieveData, JsonHelper.ToJson(AchieveProgress));
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Counts one more of type in every mission not yet claimed and every achievement not yet at its last level.
    /// </summary>
    public void Progress(TypeQuest type)
    {
        for (int i = 0; i < MissionProgress.Count; i++)
        {
            if (MissionProgress[i].Type == type && !MissionProgress[i].WasGet)
            {
                MissionProgress[i].Current++;
            }
        }

        for (int i = 0; i < AchieveProgress.Count; i++)
        {
            if (AchieveProgress[i].Type == type && AchieveProgress[i].Level < AchievementData.Infos[i].Infos.Count)
            {
                AchieveProgress[i].CurrentNumber++;
            }
        }
    }

    /// <summary>
    /// Pays mission index once when its count is reached, and marks it taken.
    /// </summary>
    public void GetRewardMission(int index, Vector3 position)
    {
        MissionInfo mission = CurrentMission[index];
        CurrentMission progress = MissionProgress[index];
        if (progress.WasGet || progress.Current < mission.NumberNeeded)
        {
            return;
        }

        progress.WasGet = true;
        Pay(mission.RewardGold, mission.RewardGem, mission.RewardFuel, position);
        SaveData();
    }

    /// <summary>
    /// Pays the current level of the achievement of type when its count is reached, and moves it to the next level.
    /// </summary>
    public void GetRewardAchieve(TypeQuest type, Vector3 position)
    {
        int index = AchieveProgress.FindIndex(a => a.Type == type);
        AchiveGameData progress = AchieveProgress[index];
        List<Achieve> levels = AchievementData.Infos[index].Infos;
        if (progress.Level >= levels.Count || progress.CurrentNumber < levels[progress.Level].NumberNeeded)
        {
            return;
        }

        Achieve achieve = levels[progress.Level];
        progress.Level++;
        Pay(achieve.RewardGold, achieve.RewardGem, achieve.RewardFuel, position);
        SaveData();
    }

    private void Pay(int gold, int gem, int fuel, Vector3 position)
    {
        GameData.Instance.PlayerInfo.GetReward(new CurrencyReward(gold, gem, fuel));
        if (gold != 0)
        {
            EffectCurrency.Instance.IconFlow(position, gold, TypeReward.Coin);
        }
        if (gem != 0)
        {
            EffectCurrency.Instance.IconFlow(position, gem, TypeReward.Gem);
        }
        if (fuel != 0)
        {
            EffectCurrency.Instance.IconFlow(position, fuel, TypeReward.Fuel);
        }
    }
}
