/*
 * Runtime progress for one achievement: quest type, reached level and current count. Every
 * constructor sets a display name from the type, putting a space before each inner capital.
 */
using System;
using UnityEngine;

[Serializable]
public class AchiveGameData
{
    public string Name;
    public TypeQuest Type;
    public int Level = 0;
    public int CurrentNumber = 0;

    /// <summary>
    /// Type keeps its default enum value here, so Name comes from that value.
    /// </summary>
    public AchiveGameData()
    {
        SetName();
    }

    public AchiveGameData(TypeQuest type)
    {
        this.Type = type;
        SetName();
    }

    public AchiveGameData(int level, int currentNumber, TypeQuest type)
    {
        this.Level = level;
        this.CurrentNumber = currentNumber;
        this.Type = type;

        SetName();
    }

    private void SetName()
    {
        string str = Type.ToString();

        for (int i = 1; i < str.Length; i++)
        {
            if (Char.IsUpper(str[i]))
            {
                str = str.Insert(i, " ");
                i++;
            }
        }

        this.Name = str;
    }

    public System.Action<AchiveGameData> UpdateData;
}
