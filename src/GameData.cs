/*
 * A singleton holds the configured game data assets and the player's saved state. Awake loads
 * ships, drones, player info and daily rewards, clamps saved levels to the configured level
 * counts, and links fuel recovery to the fuel countdown. Rank lookups place CurrentLp between
 * RankData thresholds, and combat power comes from the level entries of the selected ship and
 * drone. On resume the state is reloaded, sometimes after a full-screen ad limited by a 50-second
 * timer, the remove-ads flag and a one-shot video flag.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameData : MonoBehaviour
{
    public static GameData Instance;

    private System.DateTime _timer;

    public static string Region = "None";

    /// <summary>
    /// Only switches on: false is ignored, and true writes 1 to PlayerPrefs, so this property can
    /// never clear it again.
    /// </summary>
    public static bool IsRemoveAds
    {
        get { return _isRemoveAds; }
        set
        {
            if (_isRemoveAds == value) return;
            if (!value) return;
            PlayerPrefs.SetInt("IsRemoveAds", 1);
            _isRemoveAds = true;
        }
    }
    private static bool _isRemoveAds;

    #region Data
    public EnemiesData EnemiesData;
    public ItemsData ItemsData;
    public ShipsUpgradeData ShipsUpgradeData;
    public DronesUpgradeData DronesUpgradeData;
    public ShopCoinData ShopCoinData;
    public StartItemData StartItemData;
    public DailyRewardData DailyRewardData;
    public SpinData SpinData;
    public ImageData ImageData;
    public SpecialPackageData SpecialData;
    public RankData RankData;
    #endregion

    #region Player
    public ShipData CurrentPlayer;
    public PlayerInfo PlayerInfo;

    public UserDailyRewardInfor DailyRewardInfor;
    #endregion

    /// <summary>
    /// Instance is set before LoadData runs, and _timer starts here, so the first ad interval
    /// counts from startup.
    /// </summary>
    private void Awake()
    {
        _timer = DateTime.Now;
        Instance = this;

        LoadData();
        _isVideo = false;
    }

    

    /// <summary>
    /// Finds the ship chosen by GetStrongestAircraft, then looks up its index by Name.
    /// </summary>
    public int GetIndexStrongestShip()
    {
        var ship = GetStrongestAircraft();
        return ShipsUpgradeData.GetIndex(ship.Name);

    }

    [ContextMenu("Get rank")]
    public RankInfo GetRankInfo()
    {
        return RankData.Infos[GetRankIndex()];
    }

    /// <summary>
    /// Infos is read in ascending Lp order: index i-1 is returned when Lp lies in [Infos[i-1].Lp,
    /// Infos[i].Lp). With thresholds 0, 100 and 250, an Lp of 120 gives 1. An Lp that matches no
    /// bracket returns the last index.
    /// </summary>
    public int GetRankIndex()
    {
        int currentLp = PlayerInfo.CurrentLp;
        for (int i = 1; i < RankData.Infos.Count; i++)
        {
            if (RankData.Infos[i - 1].Lp <= currentLp && currentLp < RankData.Infos[i].Lp)
            {
                return i - 1;
            }
        }
        return RankData.Infos.Count - 1;
    }

    /// <summary>
    /// Uses the same bracket search but returns the following entry, and null when no bracket
    /// matches, as at the top rank.
    /// </summary>
    public RankInfo GetNextRank()
    {
        int currentLp = PlayerInfo.CurrentLp;
        for (int i = 1; i < RankData.Infos.Count; i++)
        {
            if (RankData.Infos[i - 1].Lp <= currentLp && currentLp < RankData.Infos[i].Lp)
            {
                return RankData.Infos[i];
            }
        }
        return null;
    }

    [ContextMenu("Load data")]
    void LoadData()
    {
        CountDownController.Instance.CountDownFuel.LoadData();
        CurrentPlayer = new ShipData();
        CurrentPlayer.LoadDrone();
        CurrentPlayer.LoadShips();
        // Caps each saved level at the number of configured levels, so later Levels[level - 1]
        // lookups stay in range; with 5 levels, a saved 7 becomes 5. Entries are matched to the
        // config by position.
        for (int i = 0; i < CurrentPlayer.Drones.Count; i++)
        {
            CurrentPlayer.Drones[i].Level = (CurrentPlayer.Drones[i].Level > DronesUpgradeData.Drones[i].Levels.Count) ? DronesUpgradeData.Drones[i].Levels.Count : CurrentPlayer.Drones[i].Level;
        }
        for (int i = 0; i < CurrentPlayer.Ships.Count; i++)
        {
            CurrentPlayer.Ships[i].Level = (CurrentPlayer.Ships[i].Level > ShipsUpgradeData.Ships[i].Levels.Count) ? ShipsUpgradeData.Ships[i].Levels.Count : CurrentPlayer.Ships[i].Level;
        }
        PlayerInfo.LoadData();
        CountDownController.Instance.CountDownFuel.OnComplete += PlayerInfo.FuelRecovery;
        
        DailyRewardInfor.LoadData();


        // A key that was never saved reads as 0, which leaves ads enabled.
        _isRemoveAds = PlayerPrefs.GetInt("IsRemoveAds") == 1;
    }

    /// <summary>
    /// Reloads daily rewards, countdowns and player info when the app resumes.
    /// </summary>
    public void CurrentLoad()
    {
        DailyRewardInfor.LoadData();
        CountDownController.Instance.LoadData();
        PlayerInfo.LoadData();
    }


    [ContextMenu("Use fuek")]
    public void UseFuels()
    {
        PlayerInfo.UseFuel(1);
    }

    [ContextMenu("SaveShipData")]
    public void SaveShipData()
    {
        CurrentPlayer.SaveDrone();
        CurrentPlayer.SaveShip();
        PlayerInfo.SaveData();
    }

    /// <summary>
    /// Saves the same data as SaveShipData, then saves the daily reward state as well.
    /// </summary>
    [ContextMenu("SaveDailyReward")]
    public void SaveDailyReward()
    {
        CurrentPlayer.SaveDrone();
        CurrentPlayer.SaveShip();
        PlayerInfo.SaveData();
        DailyRewardInfor.SaveData();
    }

    /// <summary>
    /// Level 0 uses the base CombatPower, and level n uses Levels[n - 1], so level 3 reads
    /// Levels[2]. A negative IndexDrone means no drone and adds 0.
    /// </summary>
    public float GetPlayerCp()
    {
        int shipLevel = CurrentPlayer.Ships[PlayerInfo.IndexShip].Level;
        ShipUpgradeData shipData = ShipsUpgradeData.Ships[PlayerInfo.IndexShip];
        int shipCp = 0;
        if (shipLevel == 0)
        {
            shipCp = shipData.CombatPower;
        }
        else
        {
            shipCp = shipData.Levels[shipLevel - 1].CombatPower;
        }
        int droneCp = 0;
        if (PlayerInfo.IndexDrone >= 0)
        {
            int droneLevel = CurrentPlayer.Drones[PlayerInfo.IndexDrone].Level;
            DroneUpgradeData droneData = DronesUpgradeData.Drones[PlayerInfo.IndexDrone];
            if (droneLevel == 0)
            {
                droneCp = droneData.CombatPower;
            }
            else
            {
                droneCp = droneData.Levels[droneLevel - 1].CombatPower;
            }
        }
        return shipCp + droneCp;
    }

    /// <summary>
    /// Skips ships whose level is negative or beyond the level count. When powers are equal the
    /// later ship wins, and Ships[0] is returned if nothing qualifies.
    /// </summary>
    [ContextMenu("Test hightest ship")]
    public ShipUpgradeData GetStrongestAircraft()
    {
        ShipUpgradeData shipData = ShipsUpgradeData.Ships[0];
        int combatPower = 0;
        for (int i = 0; i < CurrentPlayer.Ships.Count; i++)
        {
            if (CurrentPlayer.Ships[i].Level <= -1 || CurrentPlayer.Ships[i].Level > ShipsUpgradeData.Ships[i].Levels.Count) continue;
            if (CurrentPlayer.Ships[i].Level == 0)
            {
                if (ShipsUpgradeData.Ships[i].CombatPower < combatPower)
                    continue;
                combatPower = ShipsUpgradeData.Ships[i].CombatPower;
                shipData = ShipsUpgradeData.Ships[i];
            }
            else if (ShipsUpgradeData.Ships[i].Levels[CurrentPlayer.Ships[i].Level - 1].CombatPower >= combatPower)
            {
                combatPower = ShipsUpgradeData.Ships[i].Levels[CurrentPlayer.Ships[i].Level - 1].CombatPower;
                shipData = ShipsUpgradeData.Ships[i];
            }
        }
        return shipData;
    }

    public void BackupDataOnline(ref PlayerServerInfo data)
    {
        PlayerInfo.BackupOnline(ref data);
        CurrentPlayer.BackupDataOnline(ref data);
    }

    /// <summary>
    /// Player info is restored first, then ships and drones, and then the shop page is refreshed to
    /// match.
    /// </summary>
    public void RestoreDataOnline(PlayerServerInfo data)
    {
        PlayerInfo.RestoreOnline(data);
        CurrentPlayer.RestoreOnline(data.Ships, data.Drones);
        UIManager.Instance.ShopPage.RepairAfterLoad();
    }

    private bool _isSaved;
    private bool _isVideo;
    private bool _watchFirstTime = true;
    /// <summary>
    /// The first callback of either kind only sets _isSaved, so only later unpauses reload the
    /// state.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (!isPause && _isSaved)
        {
            LoadAds(CurrentLoad);
        }
        else
        {
            _isSaved = true;
        }
    }

    void LoadAds(Action afterLoad)
    {
        // An ad is shown the first time, or once more than 50 seconds have passed since the last
        // one, unless a video is flagged or ads are removed; a resume 30 seconds after the last ad
        // calls afterLoad directly.
        if ((_watchFirstTime || (System.DateTime.Now - _timer).TotalSeconds > 50) && (!_isVideo && !_isRemoveAds))
        {
            _watchFirstTime = false;
            _timer = System.DateTime.Now;
            Sydelio.Common.Ads.ShowFullScreen("Hide_App", afterLoad, 0.2f);
            
        }
        else afterLoad();
        // Cleared on every call, so DontLoadAds suppresses only the next resume.
        _isVideo = false;
    }

    public void DontLoadAds()
    {
        _isVideo = true;     
    }

}
