/*
 * Editor asset listing achievement entries. Each entry pairs a quest type with tiered goals and
 * with gold, gem and fuel rewards. The UpdateName menu command rebuilds every entry's Name from
 * its Type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[CreateAssetMenu(fileName = "Achievement", menuName = "Datas/Achievement")]
public class AchievementData : ScriptableObject
{
	public List<AchievementInfo> Infos;

    [ContextMenu("Update name")]
    public void UpdateName()
    {
        for (int i = 0; i < Infos.Count; i++)
        {
            string str = Infos[i].Type.ToString();

            // Starts at 1 so the first letter never gets a space before it.
            for (int j = 1; j < str.Length; j++)
            {
                if (Char.IsUpper(str[j]))
                {
                    str = str.Insert(j, " ");
                    // Skips the inserted space so the capital is not matched again; AbCd becomes
                    // Ab Cd.
                    j++;
                }
            }
            Infos[i].Name = str;
        }
    }
}

[Serializable]
public class AchievementInfo
{
    public string Name;
    public TypeQuest Type;
    public List<Achieve> Infos;
    public bool IsGetMax = false;
}

[Serializable]
public class Achieve
{
    public int NumberNeeded;
    public int RewardGold;
    public int RewardGem;
    public int RewardFuel;
}
