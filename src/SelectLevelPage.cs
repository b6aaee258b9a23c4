using UnityEngine;

/// <summary>
/// The story level map (and the way into endless mode): a choice sets the level and mode to play and opens the start page.
/// </summary>
public class SelectLevelPage : PageBase
{
    private void OnEnable()
    {
        LevelItemUI.ShowLocks(gameObject);
    }

    /// <summary>
    /// A tap on level index (0 is level 1). Levels past the player's current level are locked.
    /// </summary>
    public void SelectLevel(int index)
    {
        if (LevelItemUI.IsLocked(index))
        {
            Debug.Log("Level " + (index + 1) + " is locked");
            return;
        }
        LevelManager.CurrentLevelSelect = index;
        LevelManager.PlayMode = ModePlay.Story;
        UIManager.Instance.StartPage.ShowPage();
    }

    public void SelectEndless()
    {
        // Endless draws its waves from the levels; CombatPowerAnnoune still reads the selected level.
        LevelManager.CurrentLevelSelect = 0;
        LevelManager.PlayMode = ModePlay.Endless;
        UIManager.Instance.StartPage.ShowPage();
    }
}
