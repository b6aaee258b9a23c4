using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyGroupController : MonoBehaviour
{
    public List<Enemy> Enemies;

    public void LoadWaveEnemies(WaveData wave)
    {
#if UNITY_EDITOR
        if (Enemies == null)
        {
            Debug.LogError("Missing Enemies");
        }
#endif
    }

    public void SpawnEnemies()
    {
    }

    void OnEndAppearMove()
    {
    }

    void EndMove()
    {
    }
}
