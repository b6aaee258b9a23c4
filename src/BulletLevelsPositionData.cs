/*
 * Asset with one entry per bullet level. Each entry holds a fire rate and the bullets fired, and
 * each bullet has an offset, an angle, a damage scale and a size scale. ResetDamageScale sets
 * every bullet's damage scale in every level back to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
[CreateAssetMenu(fileName = "BulletLevelsPosition", menuName = "Datas/BulletLevelsPosition")]
public class BulletLevelsPositionData : ScriptableObject
{
    public List<BulletLevelPositionInfor> LevelPositionInfors;


    [ContextMenu("ResetDamageScale")]
    public void ResetDamageScale()
    {
        for (int i = 0; i < LevelPositionInfors.Count; i++)
        {
            for (int j = 0; j < LevelPositionInfors[i].Infors.Count; j++)
            {
                LevelPositionInfors[i].Infors[j].DamScale = 1f;
            }
        }
    }
}

[Serializable]
public class BulletLevelPositionInfor
{
    public List<BulletPositionInfor> Infors;
    public float FireRate = 0.2f;
}

[Serializable]
public class BulletPositionInfor
{
    public Vector3 Offset;
    public Vector3 Angle;
    public float DamScale = 1f;
    public float SizeScale = 1f;
}
