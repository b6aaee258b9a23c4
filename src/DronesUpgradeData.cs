/*
 * Asset listing drones with shop data and per-level upgrade stats, plus text helpers. GetIndex
 * returns the first drone with an exactly matching ordinal name, or -1. GetBase and ToString show
 * either damage or combat power depending on the global game type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DronesUpgradeData", menuName = "Datas/DronesUpgradeData")]
public class DronesUpgradeData : ScriptableObject
{
    public List<DroneUpgradeData> Drones = new List<DroneUpgradeData>();

    public int GetIndex(string droneName)
    {
        return Drones.FindIndex(drone => string.Compare(drone.Name, droneName, StringComparison.Ordinal) == 0);
    }
}

[Serializable]
public class DroneUpgradeData
{
    public Sprite Icon;
    public string Name;
    public string Description;
    public float BulletDame;
    public int NumberStar;
    public int CombatPower;
    public int VideoCount;
    public int CoinPrice;
    public int GemPrice;
    public Region Region;

    public List<DroneLevelData> Levels = new List<DroneLevelData>();

    public string GetBase(int currentLevel)
    {
        // Clamped to the level count; with 3 levels, level 5 reads Levels[2].
        int level = currentLevel > Levels.Count ? Levels.Count : currentLevel;

        if(GameController.TypeGame == TypeGame.DamagePerPercentage)
        {
            // Levels -1 and 0 show base values, others Levels[level-1]; damage prints as a
            // percent, 0.25 giving "25".
            return currentLevel == -1 || currentLevel == 0 ? (BulletDame * 100).ToString("0") : (Levels[level - 1].Dam * 100).ToString("0");
        }

        return currentLevel == -1 || currentLevel == 0 ? CombatPower.ToString() : Levels[level - 1].CombatPower.ToString();
    }

    public string ToString(int level)
    {
        var des = string.Empty;
        bool ispower = GameController.TypeGame == TypeGame.CombatPower;
        var dam = string.Empty;
        if (level == -1)
        {
            des = Description;
            dam = ispower ? "Base power: " + CombatPower : "Base damage: " + BulletDame * 100;
        }
        else
        {
            // Unlike GetBase, this indexes Levels[level] and labels it "Next". Once level reaches
            // the count, it shows the last level without "Next". With 3 levels, level 1 shows
            // Levels[1] as next and level 3 shows Levels[2].
            DroneLevelData lev = Levels[level >= Levels.Count ? Levels.Count - 1 : level];
            des = lev.Description;
            dam = ispower ? (level >= Levels.Count ? "Power: " : "Next power: ") + lev.CombatPower : (level >= Levels.Count ? "Damage: " : "Next damage: ") + lev.Dam * 100;
        }
        return des + "\n" + dam;
    }
}

[Serializable]
public class DroneLevelData
{
    public float FireRate;
    public float Dam;
    public float BulletSpeed;
    public string Description;
    public int CombatPower;
    public int Gold;
    public int Gem;
}
