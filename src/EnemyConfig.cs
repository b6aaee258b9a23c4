/*
 * Inspector holder for a die effect and a base bullet prefab.
 */
using UnityEngine;

public class EnemyConfig : MonoBehaviour
{
    public GameObject DieEffect;
    public GameObject BaseBulletPrefab;
}
