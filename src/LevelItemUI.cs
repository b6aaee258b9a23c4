using UnityEngine;

/// <summary>
/// A level's (or boss's) button on its map; Lock is the lock image over it, shown while it is locked.
/// </summary>
public class LevelItemUI : MonoBehaviour
{
    public GameObject Lock;

    /// <summary>
    /// A level (or boss) past the player's current level is locked.
    /// </summary>
    public static bool IsLocked(int index)
    {
        return index > GameData.Instance.PlayerInfo.CurrentLevel;
    }

    /// <summary>
    /// Shows the lock on each item of a map (in order, item i is level or boss i) that is locked, and hides the others.
    /// </summary>
    public static void ShowLocks(GameObject map)
    {
        var items = map.GetComponentsInChildren<LevelItemUI>(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Lock.SetActive(IsLocked(i));
        }
    }
}
