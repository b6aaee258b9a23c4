using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship and drone shop: lists every ship and drone, and shows the one tapped with its level,
/// description and power (or damage).
/// </summary>
public class ShopPage : PageBase
{
    public List<AircraftItemShopUi> Aircrafts;
    public List<DroneItemShopUi> Drones;

    public Text TxtName;
    public Text TxtDescription;
    public Text TxtPower;
    public Transform Selected;

    private AircraftItemShopUi _curAircraft;
    private DroneItemShopUi _curDrone;

    private void Start()
    {
        UpdateAircraftInfor(Aircrafts[0]);
    }

    // Each time the page is shown, the items show what the player holds now.
    private void OnEnable()
    {
        RepairAfterLoad();
    }

    public void UpdateAircraftInfor(AircraftItemShopUi item)
    {
        _curAircraft = item;
        _curDrone = null;
        int level = GameData.Instance.CurrentPlayer.Ships[GameData.Instance.ShipsUpgradeData.GetIndex(item.Data.Name)].Level;
        TxtName.text = item.Data.Name;
        TxtDescription.text = item.Data.ToString(level);
        TxtPower.text = item.Data.GetBase(level);
        Mark(item.transform);
    }

    public void UpdateDroneInfor(DroneItemShopUi item)
    {
        _curDrone = item;
        _curAircraft = null;
        int level = GameData.Instance.CurrentPlayer.Drones[GameData.Instance.DronesUpgradeData.GetIndex(item.Data.Name)].Level;
        TxtName.text = item.Data.Name;
        TxtDescription.text = item.Data.ToString(level);
        TxtPower.text = item.Data.GetBase(level);
        Mark(item.transform);
    }

    /// <summary>
    /// After the ships and drones were restored: every item's level, and the item shown.
    /// </summary>
    public void RepairAfterLoad()
    {
        LoadItems();
        if (_curAircraft)
        {
            UpdateAircraftInfor(_curAircraft);
        }
        else if (_curDrone)
        {
            UpdateDroneInfor(_curDrone);
        }
    }

    /// <summary>
    /// Fills every item from the upgrade data and the player's levels (also before the page was first shown).
    /// </summary>
    private void LoadItems()
    {
        for (int i = 0; i < Aircrafts.Count; i++)
        {
            Aircrafts[i].Init(GameData.Instance.ShipsUpgradeData.Ships[i]);
        }
        for (int i = 0; i < Drones.Count; i++)
        {
            Drones[i].Init(GameData.Instance.DronesUpgradeData.Drones[i]);
        }
    }

    private void Mark(Transform item)
    {
        Selected.SetParent(item);
        Selected.SetSiblingIndex(0);
        Selected.localPosition = Vector3.zero;
        Selected.gameObject.SetActive(true);
    }
}
