/*
 * Ship catalogue asset: per-ship icon, text, base damage and power, prices, region and a list of
 * upgrade levels. The level methods turn a current level into stat text for the active game type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShipsUpgradeData", menuName = "Datas/ShipsUpgradeData")]
public class ShipsUpgradeData : ScriptableObject
{
    public List<ShipUpgradeData> Ships = new List<ShipUpgradeData>();

    /// <summary>
    /// Exact case-sensitive name match; returns -1 when no ship has that name.
    /// </summary>
    public int GetIndex(string shipName)
    {
        return Ships.FindIndex( 
            s => (string.Compare(s.Name, shipName, StringComparison.Ordinal) == 0)
        );
    }
}

[System.Serializable]
public class ShipUpgradeData
{
    public Sprite Icon;
    public string Name;
    public string Description;
    public float BulletDame;
    public int Star = 1;
    public List<ShipLevelData> Levels = new List<ShipLevelData>();
    public int GemPrice = 5;
    public int CoinPrice = 100;
    public Region Region;
    public int VideoCount;
    public int CombatPower;

    /// <summary>
    /// Every new entry starts with 20 empty upgrade levels.
    /// </summary>
    public ShipUpgradeData()
    {
        this.Levels = new List<ShipLevelData>();
        for (int i = 0; i < 20; i++)
        {
            this.Levels.Add(new ShipLevelData());
        }
    }


    /// <summary>
    /// OneHit mode shows damage as a whole number, so 0.25 gives "25". Other modes show base
    /// CombatPower for level -1 or 0, and otherwise the power of entry level - 1, capped at the
    /// last entry. For example, level 3 reads Levels[2], and level 25 with 20 levels reads
    /// Levels[19].
    /// </summary>
    public string GetBase(int currentLevel)
    {
        if (GameController.TypeGame == TypeGame.OneHit)
        {
            return (BulletDame * 100).ToString("0");
        }
        else
        {
            int limit = currentLevel > Levels.Count ? Levels.Count : currentLevel;
            return (currentLevel == -1 || currentLevel == 0) ? CombatPower.ToString() : Levels[limit - 1].CombatPower.ToString();
        }
    } 

    /// <summary>
    /// Level -1 gives the description with base power or damage. Otherwise it reads Levels[level],
    /// the entry after the one GetBase shows, and labels it "Next". Once level reaches the list
    /// length, the last entry is shown without "Next"; for example, level 20 of 20 shows Levels[19]
    /// as "Power:".
    /// </summary>
    public string ToString(int level)
    {
        string des = "";
        bool isPower = GameController.TypeGame == TypeGame.CombatPower;
        string bonusString = "";
        if (level == -1)
        {
            des = Description;
            bonusString = isPower ? ("Base power: " + CombatPower) : ("Base damage: " + BulletDame * 100);
        }
        else
        {
            ShipLevelData levelData = Levels[level >= Levels.Count ? Levels.Count - 1 : level];
            des = levelData.Description;
            bonusString = isPower ? (((level >= Levels.Count)?"Power: ":"Next power: ") + levelData.CombatPower) : (((level >= Levels.Count) ? "Percent increase: " : "Next percent increase: ") + levelData.DamageIncrease + "%");
        }
        return des + "\n" + bonusString;
    }
}
[System.Serializable]
public class ShipLevelData
{
    public int CombatPower;
    public int DamageIncrease;
    public string Description;
    public int Gold;
    public int Gem;
}
