// The game's global enums. Where a cast or the data fixes a number, the value keeps that number.

/// <summary>
/// Move-mode button kind; GameConfig.MoveMode 0 is Center, 1 is Offset.
/// </summary>
public enum ButtonMoveModeType { Center = 0, Offset = 1 }

/// <summary>
/// Tab of the currency shop and kind of its special pack.
/// </summary>
public enum CoinShopType { Coin = 0, Gem = 1, Fuel = 2 }

/// <summary>
/// How a wave's enemies idle once in their grid cells (LevelManager's switch).
/// </summary>
public enum IdleType { StayAndJump = 0, TwoPartX = 1, TwoPartY = 2, WaveJump = 3, Random = 4, Switch = 5, RandomSwitch = 6, Around = 7, MoveX = 8, MoveXY = 9 }

/// <summary>
/// Item an enemy drops; cast to int for ItemBase.SetItem and ItemCheckRegion: 0 super, 1 bullet level up, 2.. change to ship (id - 2).
/// </summary>
public enum ItemType { Super = 0, LevelUp = 1, Ship1 = 2, Ship2 = 3, Ship3 = 4, Ship4 = 5, Ship5 = 6 }

/// <summary>
/// Region a ship or drone belongs to (GameData.Region is "None" or "USA").
/// </summary>
public enum Region { None = 0, USA = 1 }

/// <summary>
/// How a shop pack is paid; a price of 0 makes it a free video pack.
/// </summary>
public enum ShopCoinBuyType { Dolar = 0, Gem = 1 }

/// <summary>
/// Game balance mode; GameController.ChangeTypeGame toggles between 0 and CombatPower (1).
/// </summary>
public enum TypeGame { DamagePerPercentage = 0, CombatPower = 1, OneHit = 2 }

/// <summary>
/// Start item; the number is the item index of PlayerInfo.UseItem and StartItemData (3 is the bomb).
/// </summary>
public enum TypeItem { Power1 = 0, Power2 = 1, Power3 = 2 }

/// <summary>
/// What a mission or achievement counts (QuestController.Progress).
/// </summary>
public enum TypeQuest { Enemy = 0, BossEnemy = 1, PlayerDie = 2, UseItem = 3, BuyGold = 4, BuyGem = 5, GetDailyReward = 6, PlayGame = 7, CompleteNewLevel = 8, ClearZone = 9 }

/// <summary>
/// Kind of reward (daily reward, spin, shop item); PlayerInfo.GetReward maps Item3/Item5/Item10/Bomb to item 0/1/2/3.
/// </summary>
public enum TypeReward { Coin = 0, Gem = 1, Fuel = 2, Bomb = 3, Item3 = 4, Item5 = 5, Item10 = 6, Ship = 7 }

/// <summary>
/// Kind of a level's wave.
/// </summary>
public enum WaveType { Enemy = 0, Rock = 1, GiftBox = 2, Boss = 3 }
