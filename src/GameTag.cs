/*
 * One-letter tag strings for players, enemies, bosses, items, gift boxes and rocks.
 */
using UnityEngine;

public class GameTag
{
    public const string PlayerTag = "P";
    public const string EnemyTag = "E";
    public const string BossTag = "B";
    public const string ItemTag = "I";
    public const string GiftBoxTag = "G";
    public const string Rock = "R";
}
