/*
 * Per-level tuning asset: fuel cost to play, coin rewards for the first clear and for a replay,
 * combat power, and the ordered waves.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelData : ScriptableObject
{
    public int FuelCost = 2;
    public int CoinReward = 1000;
    public int ReFightCoinReward = 1000;
    public int CombatPower = 1000;
    public List<WaveData> Waves = new List<WaveData>();
}
