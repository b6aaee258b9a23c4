/*
 * Adds a SpawnPool at Awake, shared through the static Pool field.
 */
using UnityEngine;
using PathologicalGames;

public class DroneBulletPool : MonoBehaviour {
    public static SpawnPool Pool;

    void Awake()
    {
        Pool = gameObject.AddComponent<SpawnPool>();
    }
}
