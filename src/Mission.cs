/*
 * Mission definitions as an editor asset. Each MissionInfo pairs a quest type with a target count
 * and gold, gem and fuel rewards. CurrentMission holds progress on one quest type and whether its
 * reward was taken.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Missions", menuName = "Datas/Missions")]
public class MissionData : ScriptableObject
{
    public List<MissionInfo> Infos;

	/// <summary>
	/// Editor context-menu action that sets each mission's display Name from its Type by spacing
	/// out the PascalCase enum text.
	/// </summary>
	[ContextMenu("Update name")]
	public void UpdateName()
	{
		for(int i =0;i< Infos.Count; i++)
		{
			string name = Infos[i].Type.ToString();
			// The loop starts at 1 so no space goes before the first letter. After an insert, j is
			// bumped past the new space so the same capital is not matched again; for example,
			// "KillBoss" becomes "Kill Boss".
			for(int j = 1;j< name.Length; j++)
			{
				if (char.IsUpper(name[j]))
				{
					name = name.Insert(j, " ");
					j++;
				}
			}
			Infos[i].Name = name;
		}
	}
}

[System.Serializable]
public class MissionInfo
{
	public string Name;
	public TypeQuest Type;
	public int NumberNeeded;
	public int RewardGold;
	public int RewardGem;
	public int RewardFuel;
}

[System.Serializable]
public class CurrentMission
{
	public TypeQuest Type;
	public int Current;
	public bool WasGet;

	public CurrentMission()
	{
		WasGet = false;
	}

	public CurrentMission(TypeQuest type)
	{
		Type = type;
		WasGet = false;
	}
}
