/*
 * Quest panel that grants one ship through either of two routes: reaching level _levelGet, or
 * owning every drone listed in _droneUnlock. OnEnable fills the progress bar and text from the
 * player's current level, then SetUIButton shows each route's button as locked or unlocked and
 * marks the owned drones. Either button calls UnlockNewItem when its condition holds and the ship
 * is still locked. UnlockNewItem unlocks the ship, announces it, refreshes the UI and saves ship
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class USAQuestProgress : MonoBehaviour
{
    [Header("SHOWER")]
    [SerializeField]
    private Image _currentProgress;
    [SerializeField]
    private Image _buttonQuestProgeress;
    [SerializeField]
    private Image _buttonBuyItem;
    [SerializeField]
    private Text _txtProgress;
    [SerializeField]
    private Image[] _iconDrone;
    [SerializeField]
    private _2dxFX_ColorChange _colorButton;
    [SerializeField]
    private SpecialItemUSAItem _item;

    [Header("MODIFIED")]
    [SerializeField]
    private Sprite _lock;
    [SerializeField]
    private Sprite _unLock;
    [SerializeField]
    private Color _darkColor;

    [Header("CONDITION")]
    [SerializeField]
    private int _levelGet;
    [SerializeField]
    private int[] _droneUnlock;

    [Header("REWARD")]
    [SerializeField]
    private int _shipGet;
    private void OnEnable()
    {
        if(GameData.Instance)
        {
            // The cast avoids integer division: level 5 of 20 gives 0.25 rather than 0.
            _currentProgress.fillAmount = (float)GameData.Instance.PlayerInfo.CurrentLevel / _levelGet;
            _txtProgress.text = GameData.Instance.PlayerInfo.CurrentLevel + "/" + _levelGet;

            _item.Package = GameData.Instance.SpecialData.SpeciallUSA[0];

            SetUIButton();
        }    
    }

    public void SetUIButton()
    {
        // A button shows the lock sprite when the ship is already unlocked or its own condition is
        // not met.
        _buttonQuestProgeress.sprite = (IsShipUnlock()  || !CheckLevel()) ? _lock : _unLock;
        _buttonBuyItem.sprite = (IsShipUnlock() || !CheckDrone()) ? _lock : _unLock;

        _buttonQuestProgeress.SetNativeSize();
        _buttonBuyItem.SetNativeSize();

        // Saturation is 0 once the ship is unlocked and -1 before that.
        _colorButton._Saturation = IsShipUnlock() ? 0 : -1;

        var curDrones = GameData.Instance.CurrentPlayer.Drones;
        // Bounded by both arrays, so extra icons or extra drone indices are left untouched.
        for (int i = 0; i < _iconDrone.Length && i < _droneUnlock.Length; i++)
        {
            // A Level of -1 or lower means the drone is not owned. Owned drones get the dark tint
            // and have their first child shown.
            bool isLocked = curDrones[_droneUnlock[i]].Level <= -1;
            _iconDrone[i].color = !isLocked ? _darkColor : Color.white;
            _iconDrone[i].transform.GetChild(0).gameObject.SetActive(!isLocked);

        }
    }

    public void ButtonGetItemByPassLevel()
    {
        if(CheckLevel() && !IsShipUnlock())
        {
            Debug.Log("Can get :D");

            UnlockNewItem();
        }
        else
        {
            Debug.Log("Cant get item");
        }
    }

    public void ButtonGetItemByBuyItem()
    {
        if(CheckDrone() && !IsShipUnlock())
        {
            UnlockNewItem();
        }
    }

    private bool CheckLevel()
    {
        return GameData.Instance.PlayerInfo.CurrentLevel >= _levelGet;
    }

    private bool IsShipUnlock()
    {
        // A Level of 0 or higher counts as unlocked, and -1 as locked.
        return GameData.Instance.CurrentPlayer.Ships[_shipGet].Level >= 0;
    }

    private bool CheckDrone()
    {
        // Every listed drone must be owned, so an empty _droneUnlock passes.
        bool checkDrone = true;
        var curDrones = GameData.Instance.CurrentPlayer.Drones;
        for (int i = 0; i < _droneUnlock.Length; i++)
        {
            var curDrone = curDrones[_droneUnlock[i]];
            if(curDrone.Level <= -1)
            {
                checkDrone = false;
                break;
            }
        }

        return checkDrone;
    }

    private void UnlockNewItem()
    {
        var ship = GameData.Instance.CurrentPlayer.Ships;
        // Only raises a locked ship to level 0 and never lowers an existing level.
        if (ship[_shipGet].Level == -1)
        {
            ship[_shipGet].Level = 0;
        }
        UIManager.Instance.Announce.StartAnnounce(string.Empty, "Congratulation, you can play special ship now", GameData.Instance.ShipsUpgradeData.Ships[_shipGet].Icon, 0);

        SetUIButton();
        // Persists the change after the UI has been refreshed.
        GameData.Instance.SaveShipData();
    }
}
