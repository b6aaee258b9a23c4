/*
 * Asset listing enemy stats by name, defaulting to no attack, 100 hit points, 10 body and bullet
 * damage and 10 score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "EnemiesData", menuName = "Datas/EnemiesData")]
public class EnemiesData : ScriptableObject
{
    public List<EnemyData> Datas;

}

[Serializable]
public class EnemyData
{
    public string EnemyName;
    public bool CanAttack = false;
    public float Hp = 100;
    public float BodyDam = 10;
    public float BulletDam = 10;
    public int Score = 10;
}
