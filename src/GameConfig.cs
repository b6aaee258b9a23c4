/*
 * Scene-wide settings singleton that exposes grid spacing, movement bounds, effect prefab lists,
 * game counts and a sensitivity value saved in PlayerPrefs. Awake registers the instance and
 * derives Center. GetRowCollPosition then uses Center to turn a cell's row and column into a world
 * position relative to LevelManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public static GameConfig Instance;

    public const string PageShowAnim = "Show";
    public const string PageHideAnim = "Hide";

    [HideInInspector]
    public Vector3 Center;

    public Transform LevelManager;

    public float BulletMoveRangX = 3f;
    public float BulletMoveRangY = 3f;

    public float DistanceX = 1f;
    public float DistanceY = 1f;

    public static int MoveMode = 1;

    public static float Sensitive
    {
        get
        {
            // Returns 1 until a value has been saved.
            return PlayerPrefs.GetFloat("Sensitive", 1);
        }
        set
        {
            PlayerPrefs.SetFloat("Sensitive", value);
        }
    }

    [Header("PLAYER BULLET HIT EFFECT")] public List<GameObject> PlayerBulletHitEffects;

    [Header("PLAYER FIRE EFFECT")] public List<GameObject> PlayerFireEffects;

    [Header("PLAYER TAIL EFFECT")] public List<GameObject> PlayerTailEffects;

    [Header("ENEMY DIE EFFECT")] public List<GameObject> EnemyDieEffects;

    [Header("GET COIN EFFTECT")] public GameObject GetCoinEffects;

    public int NumLevelOfGame = 20;
    public int NumBossOffGame = 3;
    public int NumShipOfGame = 5;

    public int NumDroneOfGame = 5;

    void Awake()
    {
        // Other scripts reading Instance need this Awake to have run first.
        Instance = this;

        // The math is in float because DistanceX is a float, so DistanceX = 1 gives 3.5 - 0.5 = 3.
        // Column 0 then maps to x = -3 and column 6 to x = 3 around LevelManager.
        Center.x = DistanceX * 7 / 2 - DistanceX / 2;
        Center.y = -DistanceY * 7 / 2;
    }

    public Vector3 GetRowCollPosition(Cell cell)
    {
        // Rows grow downward: with DistanceY = 1, Center.y is -3.5, which puts row 0 at y = 3.5
        // above LevelManager.
        return new Vector3(cell.Coll * DistanceX - Center.x + LevelManager.position.x, -cell.Row * DistanceY - Center.y + LevelManager.position.y);
    }
}
