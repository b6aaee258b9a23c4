/*
 * Asset with an ordered list of daily rewards, each with an icon, a reward type and a quantity
 * defaulting to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "DailyRewardData", menuName = "Datas/DailyRewardData")]
public class DailyRewardData : ScriptableObject
{
    public List<DailyRewardInfor> Items = new List<DailyRewardInfor>();
}

[Serializable]
public class DailyRewardInfor
{
    public Sprite Icon;
    public TypeReward Type;
    public int Quantity = 1;
}
