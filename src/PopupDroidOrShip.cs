/*
 * Builds a selection grid of ships or drones from the player's levels and the upgrade tables,
 * marks the current choice with a frame, and applies a click as the new choice. FillDataShip
 * stores which kind is shown in _isLoadShip, and SetShipDrone reads that flag, so the grid must be
 * filled before a click is handled. Item views in _listObject are reused, and a new one is
 * instantiated only when the data outgrows the list.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PopupDroidOrShip : MonoBehaviour
{
    [SerializeField] private GameObject ButtonBack;
    [SerializeField] private DroidShipUI _droidShip;
    [SerializeField] private Transform _content;
    [SerializeField] private List<DroidShipUI> _listObject;
    [SerializeField] private Text _mainText;
    [SerializeField] private Transform _boundSelect;

    /// <summary>
    /// Set by the last FillDataShip call. It decides whether clicks change the ship or the drone.
    /// </summary>
    private bool _isLoadShip;

    private bool _isLoaded;

    private void Start()
    {
        for (int i = 0; i < _listObject.Count; i++)
        {
            // Copies the loop counter so each listener captures its own index instead of the final
            // value of i.
            int index = i;
            _listObject[i].GetComponent<Button>().onClick.AddListener(() => {
                SetShipDrone(index);
            });
        }
    }

    public void FillDataShip(bool isLoadShip)
    {
        _mainText.text = (isLoadShip ? "SELECT SHIP" : "SELECT DRONE");
        _isLoadShip = isLoadShip;
        List<ObjectSelected> data = new List<ObjectSelected>();
        ShipData playerData = GameData.Instance.CurrentPlayer;

        ObjectSelected temp = new ObjectSelected();
        if (isLoadShip)
        {
            List<ShipUpgradeData> upgradeData = GameData.Instance.ShipsUpgradeData.Ships;
            int currLevel = -1;
            // Stops at the shorter of the upgrade table and the player's list.
            for (int i = 0; i < upgradeData.Count && i < playerData.Ships.Count; i++)
            {
                currLevel = playerData.Ships[i].Level;
                temp = new ObjectSelected();
                temp.Icon = upgradeData[i].Icon;
                temp.Star = upgradeData[i].Star;
                // A level of -1 or lower means locked. For example, level 2 with 5 levels shows
                // "2/5", and a locked entry shows "-1/5".
                temp.IsLock = (currLevel <= -1);
                temp.CurrentLevel = currLevel + "/" + upgradeData[i].Levels.Count;
                data.Add(temp);
            }
        }
        else
        {
            List<DroneUpgradeData> upgradeData = GameData.Instance.DronesUpgradeData.Drones;
            int currLevel = -1;
            for (int i = 0; i < upgradeData.Count && i < playerData.Drones.Count; i++)
            {
                currLevel = playerData.Drones[i].Level;
                temp = new ObjectSelected();
                temp.Icon = upgradeData[i].Icon;
                temp.Star = upgradeData[i].NumberStar;
                temp.IsLock = (currLevel <= -1);
                temp.CurrentLevel = currLevel + "/" + upgradeData[i].Levels.Count;
                data.Add(temp);
            }
        }

        // If this index is outside the data, no frame shows, because the frame is hidden first.
        int curIndex = (isLoadShip ? PlayerController.CurPlayerIndex : DroneController.CurDroneIndex);
        _boundSelect.gameObject.SetActive(false);
        for (int i = 0; i < data.Count; i++)
        {
            // The list grows by one each time here, so reaching its count means a new view is
            // needed.
            if (i == _listObject.Count)
            {
                int index = i;
                _listObject.Add(Instantiate(_droidShip, _content));
                _listObject[i].GetComponent<Button>().onClick.AddListener(() => {
                    SetShipDrone(index);
                });
            }
            _listObject[i].SetData(data[i]);
            if (i == curIndex)
            {
                _boundSelect.SetParent(_listObject[i].transform);
                // Sibling index 0 puts the frame behind the item's other children.
                _boundSelect.SetSiblingIndex(0);
                _boundSelect.localPosition = new Vector2(0, 7);
                _boundSelect.gameObject.SetActive(true);
            }
            _listObject[i].gameObject.SetActive(true);
        }
        // Hides views left over from an earlier, longer fill.
        for (int i = data.Count; i < _listObject.Count; i++)
        {
            _listObject[i].gameObject.SetActive(false);
        }
    }

    public void SetShipDrone(int index)
    {
        if (_isLoadShip)
        {
            // A locked entry only logs. Choosing an owned entry also stores the index in
            // PlayerInfo, closes this popup and reloads the item page.
            if (GameData.Instance.CurrentPlayer.Ships[index].Level <= -1)
            {
                Debug.Log("Popup buy ship");
            }
            else
            {
                PlayerController.CurPlayerIndex = index;
                GameData.Instance.PlayerInfo.IndexShip = index;
                this.gameObject.SetActive(false);
                UIManager.Instance.StartPage.ItemPage.LoadData();
                ButtonBack.SetActive(true);
            }
        }
        else
        {
            if (GameData.Instance.CurrentPlayer.Drones[index].Level <= -1)
            {
                Debug.Log("Popup buy drone");
            }
            else
            {
                DroneController.CurDroneIndex = index;
                GameData.Instance.PlayerInfo.IndexDrone = index;
                this.gameObject.SetActive(false);
                UIManager.Instance.StartPage.ItemPage.LoadData();
                ButtonBack.SetActive(true);
            }
        }
    }
}
