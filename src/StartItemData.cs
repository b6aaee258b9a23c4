/*
 * Start-of-game item catalogue as an editor asset. Each item has a name, icon, description, level
 * and a list of buy packs giving cost, amount and text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StartItemData", menuName = "Datas/StartItemData")]
public class StartItemData : ScriptableObject
{
    /// <summary>
    /// Its Count sets how many zero slots PlayerInfo.SetData creates when rebuilding an empty item
    /// list.
    /// </summary>
    public List<StartItemInfo> Items;
}

[System.Serializable]
public class StartItemInfo
{
    public string Name;
    public Sprite Icon;
    public string Description;
    public int CurrentLevel;
    public List<ItemPackInfo> Cost;
}

[System.Serializable]
public class ItemPackInfo
{
    public string Description;
    public string SubDescription;
    public int Cost;
    public int NumberItem;
}
