/*
 * Holds the player's saved profile (gold, gems, fuel, selected ship and drone, level, item counts,
 * scores, loyalty points, extra lives) and stores it as JSON in PlayerPrefs. Gold, gems and fuel
 * change only through private setters that raise the matching GameEvent, and most spend or add
 * methods save at once. LoadData reads the stored JSON, applies it through SetData, runs
 * AfterLoadData and saves again. RestoreOnline and BackupOnline copy the profile to and from a
 * PlayerServerInfo. DebugTest makes the check and use methods report success without deducting
 * anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerInfo
{
    private bool _isAddFuel = false;
	/// <summary>
	/// When true, Check*, Use* and CanUseItem return true even if the balance is short; no amount
	/// is deducted in that case.
	/// </summary>
	public bool DebugTest = false;
	/// <summary>
	/// Static hook raised by LoadData after the stored profile is applied and before it is written
	/// back.
	/// </summary>
	public static Action AfterLoadData;
    [SerializeField]
    private int _gold;
    [SerializeField]
    private int _gem;
    [SerializeField]
    private int _indexShip;
    [SerializeField]
    private int _currentLevel;
	[SerializeField]
	private List<int> _numberItem;
	[SerializeField]
	private List<int> _highestScore;
	[SerializeField]
	private int _endlessHighestScore;
	[SerializeField]
	private int _endlessHighestWave;
	[SerializeField]
	private int _currentLP;
	[SerializeField]
	private int _extraLife;

	/// <summary>
	/// Starts at 20, the initial MaximumFuel.
	/// </summary>
	[SerializeField]
	private int _fuel = 20;
	/// <summary>
	/// Defaults to -1, the same default PlayerServerInfo uses.
	/// </summary>
	[SerializeField]
	private int _indexDrone = -1;
	public List<string> PackageStart;
	/// <summary>
	/// PlayerPrefs key for the JSON profile. It is private and not marked SerializeField, so
	/// JsonUtility does not write it.
	/// </summary>
	private string _playerData = "_playerData";

    /// <summary>
    /// A fresh profile starts with 1000 gold. LoadData keeps this default when nothing is stored.
    /// </summary>
    public PlayerInfo()
    {
        _gold = 1000;
    }

    /// <summary>
    /// Gold changes only in SetData, RestoreOnline, UseGold and AddGold, and each change raises
    /// OnGoldChanged with the new total.
    /// </summary>
    public int Gold
    {
        get { return _gold; }
        private set
        {
            _gold = value;
            if (GameEvent.OnGoldChanged != null)
            {
                GameEvent.OnGoldChanged(_gold);
            }
        }
    }
    public int Gem
    {
        get { return _gem; }
        private set
        {
            _gem = value;
            if (GameEvent.OnGemChanged != null)
            {
                GameEvent.OnGemChanged(_gem);
            }
        }
    }
    /// <summary>
    /// The setter does not clamp, so AddFuel can raise fuel above MaximumFuel. OnFuelChanged also
    /// receives the maximum.
    /// </summary>
    public int Fuel
    {
        get { return _fuel; }
        private set
        {
            _fuel = value;
            if (GameEvent.OnFuelChanged != null)
            {
                GameEvent.OnFuelChanged(_fuel, MaximumFuel);
            }
        }
    }
    public int IndexShip
    {
        get { return _indexShip; }
        set { _indexShip = value; }
	}
	public int IndexDrone
	{
        get { return _indexDrone; }
        set { _indexDrone = value; }
	}
	public int CurrentLevel
    {
        get { return _currentLevel; }
        set { _currentLevel = value; }
    }
    public List<int> NumberItem
    {
        get { return _numberItem; }
        set { _numberItem = value; }
	}
	public List<int> HighestScore
	{
		// Creates the list on first read, so callers never get null from this getter.
		get { return _highestScore??(_highestScore = new List<int>()); }
		set { _highestScore = value; }
	}
	public int EndlessHighestScore
	{
		get { return _endlessHighestScore; }
	}
	public int EndlessHighestWave
	{
		get { return _endlessHighestWave; }
	}
	public int CurrentLp
	{
		get { return _currentLP; }
	}

	public int ExtraLife
	{
		get { return _extraLife; }
	}

	/// <summary>
	/// Static, so it is shared by all instances and JsonUtility does not save it.
	/// </summary>
	public static int MaximumFuel = 20;

    /// <summary>
    /// Writes the public and SerializeField fields as JSON under the _playerData key. Statics such
    /// as AfterLoadData and MaximumFuel are not included.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetString(_playerData, JsonUtility.ToJson(this));
	}
	public void LoadData()
    {
        string playerDataJson = PlayerPrefs.GetString(_playerData);
        PlayerInfo oldPLayerInfo = new PlayerInfo();
        // An empty string means no saved profile, so the default profile with 1000 gold is applied
        // instead.
        if (playerDataJson != string.Empty)
        {
            oldPLayerInfo = JsonUtility.FromJson<PlayerInfo>(playerDataJson);
        }
        if (oldPLayerInfo != null)
        {
            SetData(oldPLayerInfo);
        }
        if (AfterLoadData != null)
        {
			AfterLoadData();
        }
        // Saving right after loading writes back the refilled fuel and any rebuilt item list.
        SaveData();
    }

	public void AddLP(int numberLP)
	{
		// Negative amounts are ignored; zero changes nothing. This value is not saved here.
		if (numberLP < 0)
		{
			return;
		}
		_currentLP = _currentLP + numberLP;
	}
	public void SetData(PlayerInfo oldInfo)
    {
        Gold = oldInfo.Gold;
        Gem = oldInfo.Gem;
        // Fuel below the maximum gains the fuel countdown's MultiTimeCount, clamped to
        // 0..MaximumFuel. For example, 15 plus 3 gives 18, and 15 plus 10 gives 20. Fuel already
        // at or above the maximum is kept as stored.
        Fuel = (oldInfo.Fuel < MaximumFuel) ? Mathf.Clamp(oldInfo.Fuel + CountDownController.Instance.CountDownFuel.MultiTimeCount, 0, MaximumFuel) : oldInfo.Fuel;
        IndexShip = oldInfo.IndexShip;
        IndexDrone = oldInfo.IndexDrone;
        CurrentLevel = oldInfo.CurrentLevel;
		_currentLP = oldInfo.CurrentLp;
		_extraLife = oldInfo.ExtraLife;
		// A missing or empty item list is rebuilt with one zero per StartItemData entry, so item
		// indices line up with the start items.
		if (oldInfo.NumberItem == null || oldInfo.NumberItem.Count == 0)
        {
            _numberItem = new List<int>();
            for (int i = 0; i < GameData.Instance.StartItemData.Items.Count; i++)
            {
                _numberItem.Add(0);
            }
        }
        else
        {
            _numberItem = oldInfo.NumberItem;
		}
		// Replaces a null list with an empty one.
		PackageStart = (oldInfo.PackageStart == null) ? new List<string>() : oldInfo.PackageStart;
		HighestScore = oldInfo.HighestScore;
		_endlessHighestWave = oldInfo.EndlessHighestWave;
		_endlessHighestScore = oldInfo.EndlessHighestScore;
    }

	/// <summary>
	/// Adds one fuel below the maximum, saves, then restarts the countdown only if fuel is still
	/// short. For example, 18 becomes 19 and the countdown restarts; 19 becomes 20 and it does not.
	/// </summary>
	public void FuelRecovery()
	{
		if (Fuel < MaximumFuel)
		{
			Fuel++; 
		}
		SaveData();
		if (Fuel < MaximumFuel)
		{
			CountDownController.Instance.CountDownFuel.StartCountDown(true);
		}
	}

	/// <summary>
	/// Deducts only when the balance covers the amount, then saves and plays the coin effect with
	/// the negative amount. Returns true on success, or when DebugTest is set even though nothing
	/// was taken.
	/// </summary>
	public bool UseGold(int needed)
	{
		bool result = Gold >= needed;
        if (result)
        {
            Gold -= needed;
			SaveData();
			EffectCurrency.Instance.CoinJump(-needed);
		}
        else
        {
		}
		return ((result || DebugTest));
	}
	public bool UseGem(int needed)
	{
		bool result = Gem >= needed;
		if (result)
		{
			Gem -= needed; 
			SaveData();
			EffectCurrency.Instance.GemJump(-needed);
		}
		else
		{
		}
		return (result||DebugTest);
	}
	public bool UseFuel(int needed)
	{
		bool result = Fuel >= needed;
		// Captured before spending, so the refill countdown starts only when this spend takes fuel
		// from full to below full.
		bool wasFuelFull = Fuel >= MaximumFuel;
		if (result)
		{
			Fuel -= needed;
			SaveData();
			EffectCurrency.Instance.FuelJump(-needed);
		}
		else
		{
		}
		if (Fuel < MaximumFuel && wasFuelFull)
		{
			CountDownController.Instance.CountDownFuel.StartCountDown(true);
		}
		return (result||DebugTest);
	}

	public bool CheckGold(int needed)
	{
		return Gold >= needed || DebugTest;
	}
	public bool CheckGem(int needed)
	{
		return Gem >= needed || DebugTest;
	}
	/// <summary>
	/// Float overload; the int gem balance is compared to a fractional amount.
	/// </summary>
	public bool CheckGem(float needed)
	{
		return Gem >= needed || DebugTest;
	}
	public bool CheckFuel(int needed)
	{
		return Fuel >= needed || DebugTest;
	}

	/// <summary>
	/// Zero returns at once with no effect or save. Negative amounts are applied and lower the
	/// balance. The effect plays only when an EffectCurrency instance exists. Always returns true.
	/// </summary>
	public bool AddGem(int numberAdd)
	{
		if (numberAdd == 0)
		{
			return true;
		}
		Gem += numberAdd;
		if (EffectCurrency.Instance)
		{
			EffectCurrency.Instance.GemJump(numberAdd);
		}
		SaveData();
		return true;
	}
	public bool AddGold(int numberAdd)
	{
		if (numberAdd == 0)
		{
			return true;
		}
		Gold += numberAdd;
		if (EffectCurrency.Instance)
		{
			EffectCurrency.Instance.CoinJump(numberAdd);
		}
		SaveData();
		return true;
	}
	public bool AddFuel(int numberAdd)
	{
		if (numberAdd == 0)
		{
			return true;
		}
		Fuel += numberAdd;
		if (EffectCurrency.Instance)
		{
			EffectCurrency.Instance.FuelJump(numberAdd);
		}
		SaveData();
		return true;
	}

	public void AddExtraLife(int packageExtraLife)
	{
		_extraLife += packageExtraLife;
	}
	/// <summary>
	/// Returns false and changes nothing when no extra life is left. Neither this nor AddExtraLife
	/// saves.
	/// </summary>
	public bool RemoveExtraLife()
	{
		if(_extraLife < 1)
		{
			return false;
		}
		_extraLife--;
		return true;
	}
	

	public bool HasExtraLife()
	{
		return _extraLife >= 1;
	}

	/// <summary>
	/// Index -1 returns false regardless of DebugTest. Otherwise it decrements only a positive
	/// count and saves.
	/// </summary>
	public bool UseItem(int indexItemUse)
	{
		if(indexItemUse == -1)
		{
			return false;
		}
		bool hasItem = _numberItem[indexItemUse] > 0;
		if (hasItem)
		{
			NumberItem[indexItemUse]--;
			SaveData();
		}
		return hasItem || DebugTest;
	}

	public bool CanUseItem(int indexItemUse)
	{
		return _numberItem[indexItemUse] > 0 || DebugTest;
	}
	public void AddItem(int indexItem, int infoNumberItem)
	{
		// Indices outside the item list are ignored, with no save.
		if(indexItem <= -1 || indexItem >= _numberItem.Count)
		{
			return;
		}
		_numberItem[indexItem] += infoNumberItem;
		SaveData();
	}

	/// <summary>
	/// The amount is infoNumberItem times multi; for example, Coin with 50 and multi 2 adds 100
	/// gold. Item rewards map to fixed slots: Item3 to 0, Item5 to 1, Item10 to 2, Bomb to 3. The
	/// profile is saved once more at the end.
	/// </summary>
	public void GetReward(TypeReward typeReward, int infoNumberItem, int multi)
	{
		switch (typeReward)
		{
			case TypeReward.Bomb:
				AddItem(3, (infoNumberItem * multi));
				break;
			case TypeReward.Item3:
				AddItem(0, (infoNumberItem * multi));
				break;
			case TypeReward.Item5:
				AddItem(1, (infoNumberItem * multi));
				break;
			case TypeReward.Item10:
				AddItem(2, (infoNumberItem * multi));
				break;
			case TypeReward.Coin:
				AddGold((infoNumberItem * multi));
				break;
			case TypeReward.Gem:
				AddGem((infoNumberItem * multi));
				break;
			case TypeReward.Fuel:
				AddFuel((infoNumberItem *  multi));
				break;
			case TypeReward.Ship:
				// For Ship, infoNumberItem is a one-based ship number. Only ship numbers 2 and up
				// whose Level is -1 are set to 0 and saved. Number 1, out-of-range numbers and
				// ships at other levels are left alone.
				if(infoNumberItem > 1 && infoNumberItem <= GameData.Instance.CurrentPlayer.Ships.Count 
					&& GameData.Instance.CurrentPlayer.Ships[infoNumberItem - 1].Level == -1)
				{
					GameData.Instance.CurrentPlayer.Ships[infoNumberItem - 1].Level = 0;
					GameData.Instance.CurrentPlayer.SaveShip();
				}
				break;
		}
		SaveData();
    }

    /// <summary>
    /// Each Add call saves on its own unless its amount is zero; the final SaveData runs
    /// regardless.
    /// </summary>
    public void GetReward(CurrencyReward reward)
    {
        AddGold(reward.Gold);
        AddGem(reward.Gem);
        AddFuel(reward.Fuel);
        SaveData();
    }

    /// <summary>
    /// Story mode pads HighestScore with zeros up to the selected level, then keeps the larger
    /// score. For example, selecting level 4 with 2 entries adds three zeros. Endless mode keeps
    /// its best score and best wave separately.
    /// </summary>
    public void FinishLevel()
    {
        if(LevelManager.PlayMode == ModePlay.Story)
        {
            while (HighestScore.Count <= LevelManager.CurrentLevelSelect)
            {
                HighestScore.Add(0);
            }
            if (HighestScore[LevelManager.CurrentLevelSelect] < GameController.InGameScore)
            {
                HighestScore[LevelManager.CurrentLevelSelect] = GameController.InGameScore;
            }
        }
        else if (LevelManager.PlayMode == ModePlay.Endless)
        {
            if (_endlessHighestScore < GameController.InGameScore)
            {
                _endlessHighestScore = GameController.InGameScore;
            }
            if(_endlessHighestWave < LevelManager.Instance.CurrentEndless)
            { 
                _endlessHighestWave = LevelManager.Instance.CurrentEndless;
            }
        }
        SaveData();
    }
	/// <summary>
	/// Gold and Gem go through their setters so listeners are notified; the other fields are set
	/// directly. Fuel, extra lives and PackageStart keep their local values, and the server's lists
	/// are taken by reference.
	/// </summary>
	public void RestoreOnline(PlayerServerInfo info)
	{
		Gold = info.Gold;
		Gem = info.Gem;
		_indexShip = info.IndexShip;
		_indexDrone = info.IndexDrone;
		_endlessHighestScore = info.EndlessHighestScore;
		_endlessHighestWave = info.EndlessHighestWave;
		_currentLP = info.CurrentLp;
		_currentLevel = info.CurrentLevel;
		NumberItem = info.NumberItem;
		HighestScore = info.HighestScore;
		SaveData();
	}

	/// <summary>
	/// Lists are assigned, not copied, so the server info and this profile share the same item and
	/// score lists.
	/// </summary>
	public void BackupOnline(ref PlayerServerInfo info)
	{
		info.Gold = _gold;
		info.Gem = _gem;
		info.IndexShip = _indexShip;
		info.IndexDrone = _indexDrone;
		info.EndlessHighestScore = _endlessHighestScore;
		info.EndlessHighestWave = _endlessHighestWave;
		info.CurrentLp = _currentLP;
		info.CurrentLevel = _currentLevel;
		info.NumberItem = NumberItem;
        info.HighestScore = _highestScore;
    }
}

/// <summary>
/// Plain bundle of gold, gem and fuel amounts used by GetReward(CurrencyReward). Both constructors
/// leave unset amounts at zero.
/// </summary>
public class CurrencyReward
{
    public int Gold;
    public int Gem;
    public int Fuel;

	public CurrencyReward()
	{

	}
    public CurrencyReward(int gold = 0, int gem = 0, int fuel = 0)
    {
        Gold = gold;
        Gem = gem;
        Fuel = fuel;
    }
}
