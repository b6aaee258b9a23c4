using UnityEngine;

/// <summary>
/// The page over the game that holds its popups: the result (PopupWinGame), pause and revive popups.
/// </summary>
public class PopupPage : PageBase
{
    public PopupWinGame WinGame;
    public PopupPause Pause;
    public RevicePopup Revive;

    /// <summary>
    /// Back on the pause popup resumes the game; the result and revive popups wait for the player's choice.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        PageBaseBackClicked = () =>
        {
            if (Pause.gameObject.activeSelf)
            {
                ButtonResume();
            }
        };
    }

    /// <summary>
    /// The end of a game (a won level, a boss beaten, or the end of an endless run): pays the game's
    /// coin and shows the result.
    /// </summary>
    public void ShowGameWinPopup()
    {
        GameData.Instance.PlayerInfo.AddGold(GameController.InGameCoin);
        ShowPopup(WinGame.gameObject);
    }

    /// <summary>
    /// Stops game time while the pause popup is open.
    /// </summary>
    public void ShowGamePausePopup()
    {
        Time.timeScale = 0;
        ShowPopup(Pause.gameObject);
    }

    public void ButtonResume()
    {
        Time.timeScale = 1;
        HidePage();
    }

    /// <summary>
    /// After the ship died in a level or boss fight: a player with an extra life is offered the revive
    /// (game time stops until PlayerController.RevivePlayer); otherwise the game is lost.
    /// </summary>
    public void CheckShowOver()
    {
        if (GameData.Instance.PlayerInfo.HasExtraLife())
        {
            Time.timeScale = 0;
            ShowPopup(Revive.gameObject);
        }
        else
        {
            ButtonGiveUp();
        }
    }

    public void ButtonRevive()
    {
        if (GameData.Instance.PlayerInfo.RemoveExtraLife())
        {
            GameData.Instance.PlayerInfo.SaveData();
            HidePage();
            PlayerController.Instance.RevivePlayer();
        }
    }

    /// <summary>
    /// The lost game counts as a fight of the ship, and the player goes back to the level map.
    /// </summary>
    public void ButtonGiveUp()
    {
        GameData.Instance.CurrentPlayer.FinishGame(false);
        Debug.Log("Game over");
        BackToMap();
    }

    /// <summary>
    /// Leaves the game for the level map (or the boss map in boss mode).
    /// </summary>
    public void BackToMap()
    {
        Time.timeScale = 1;
        HidePage();
        GameController.Instance.StopGame();
        UIManager.Instance.GamePage.HidePage();
        UIManager.Instance.TopBar.gameObject.SetActive(true);
        if (LevelManager.PlayMode == ModePlay.Boss)
        {
            UIManager.Instance.SelectLevelBossPage.ShowPage();
        }
        else
        {
            UIManager.Instance.SelectLevelPage.ShowPage();
        }
    }

    /// <summary>
    /// NEXT on the result: the next level (or the next boss in boss mode) chosen as a tap on its map chooses it,
    /// so its lock holds; after the last one, the map.
    /// </summary>
    public void ButtonNext()
    {
        BackToMap();
        int next = LevelManager.CurrentLevelSelect + 1;
        if (LevelManager.PlayMode == ModePlay.Boss)
        {
            if (next < GameConfig.Instance.NumBossOffGame)
            {
                UIManager.Instance.SelectLevelBossPage.SelectBoss(next);
            }
        }
        else if (next < GameConfig.Instance.NumLevelOfGame)
        {
            UIManager.Instance.SelectLevelPage.SelectLevel(next);
        }
    }

    private void ShowPopup(GameObject popup)
    {
        WinGame.gameObject.SetActive(false);
        Pause.gameObject.SetActive(false);
        Revive.gameObject.SetActive(false);
        popup.SetActive(true);
        ShowPage();
    }
}
