/*
 * Spin wheel entries as an editor asset: a regular and a special list, each entry giving a reward
 * type, a rate, a value and count, and icon display size.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpinData", menuName = "Datas/SpinData")]
public class SpinData : ScriptableObject
{
    public List<SpinItemData> Items = new List<SpinItemData>();
    public List<SpinItemData> ItemSpecial = new List<SpinItemData>();
}

[System.Serializable]
public class SpinItemData
{
    public Sprite Icon;
    public TypeReward TypeReward;
    /// <summary>
    /// Its rate, next to Value and Number, which both default to 1.
    /// </summary>
    public int Rate;
    public int Value = 1;
    public int Number = 1;
    public int IconSize = 60;
}
