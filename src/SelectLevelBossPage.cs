using UnityEngine;

/// <summary>
/// The boss map: a choice sets the boss (its level index) for boss mode and opens the start page.
/// </summary>
public class SelectLevelBossPage : PageBase
{
    private void OnEnable()
    {
        LevelItemUI.ShowLocks(gameObject);
    }

    /// <summary>
    /// A tap on boss index; bosses past the player's current level are locked.
    /// </summary>
    public void SelectBoss(int index)
    {
        if (LevelItemUI.IsLocked(index))
        {
            Debug.Log("Boss " + (index + 1) + " is locked");
            return;
        }
        LevelManager.CurrentLevelSelect = index;
        LevelManager.PlayMode = ModePlay.Boss;
        UIManager.Instance.StartPage.ShowPage();
    }
}
