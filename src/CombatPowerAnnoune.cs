/*
 * Fills a pre-battle panel that compares the player's combat power with the selected level's, and
 * starts that level. StartGame spends the level's fuel cost and hides the level-select page that
 * matches LevelManager.PlayMode. It then starts GameController, hides the top bar and start page,
 * and logs an analytics event with the level index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatPowerAnnoune : MonoBehaviour
{
        public Text EnemyPower;
        public Text PlayerPower;

        public void SetData()
        {
                var playerpower = GameData.Instance.GetPlayerCp();
                // The enemy side comes from the Levels entry at CurrentLevelSelect, so that index
                // must be valid for LevelManager's list.
                var enemypower = LevelManager.Instance.Levels[LevelManager.CurrentLevelSelect].CombatPower;
                EnemyPower.text = enemypower.ToString();
                PlayerPower.text = playerpower.ToString();
        }

        public void StartGame()
        {
                // Fuel is taken before any mode check, so it is spent whatever PlayMode is. A mode
                // other than Story, Endless or Boss hides no select page.
                GameData.Instance.PlayerInfo.UseFuel(LevelManager.Instance.Levels[LevelManager.CurrentLevelSelect].FuelCost);
                if (LevelManager.PlayMode == ModePlay.Story || LevelManager.PlayMode == ModePlay.Endless)
                {
                        UIManager.Instance.SelectLevelPage.HidePage();
                }
                else if (LevelManager.PlayMode == ModePlay.Boss)
                {
                        UIManager.Instance.SelectLevelBossPage.HidePage();
                }
                GameController.Instance.StartGame();
                UIManager.Instance.TopBar.gameObject.SetActive(false);
                UIManager.Instance.StartPage.HidePage();
                Sydelio.Common.Events.GaLogEvent("Level_Normal", "Start_Level", LevelManager.CurrentLevelSelect);
        }
}
