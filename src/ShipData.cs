using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's ships and drones (one ShipDataInfor each, lined up with the upgrade data), kept in PlayerPrefs as JSON.
/// </summary>
[Serializable]
public class ShipData
{
    public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
    public List<ShipDataInfor> Drones = new List<ShipDataInfor>();

    private string _shipData = "_shipData";
    private string _droneData = "_droneData";

    public void LoadShips()
    {
        Ships = Load(_shipData, GameData.Instance.ShipsUpgradeData.Ships.Count);
    }

    public void LoadDrone()
    {
        Drones = Load(_droneData, GameData.Instance.DronesUpgradeData.Drones.Count);
    }

    public void SaveShip()
    {
        PlayerPrefs.SetString(_shipData, JsonHelper.ToJson(Ships));
    }

    public void SaveDrone()
    {
        PlayerPrefs.SetString(_droneData, JsonHelper.ToJson(Drones));
    }

    /// <summary>
    /// Counts a finished game for the ship in use: one more fight, and one more win when won.
    /// </summary>
    public void FinishGame(bool win)
    {
        ShipDataInfor ship = Ships[GameData.Instance.PlayerInfo.IndexShip];
        ship.Fight++;
        if (win)
        {
            ship.Win++;
        }
        SaveShip();
    }

    public void BackupDataOnline(ref PlayerServerInfo info)
    {
        info.Ships = Ships;
        info.Drones = Drones;
    }

    public void RestoreOnline(List<ShipDataInfor> ships, List<ShipDataInfor> drones)
    {
        Ships = ships;
        Drones = drones;
        SaveShip();
        SaveDrone();
    }

    /// <summary>
    /// Reads the saved list and adds an entry for every ship or drone the data has beyond it:
    /// the first one unlocked at level 0 (the ship and drone the game starts with), the others locked.
    /// </summary>
    private List<ShipDataInfor> Load(string key, int count)
    {
        string json = PlayerPrefs.GetString(key);
        List<ShipDataInfor> list = json == string.Empty ? new List<ShipDataInfor>() : JsonHelper.FromJson<ShipDataInfor>(json);
        for (int i = list.Count; i < count; i++)
        {
            list.Add(new ShipDataInfor(i == 0 ? 0 : -1));
        }
        return list;
    }
}
