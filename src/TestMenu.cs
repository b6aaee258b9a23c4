/*
 * Developer test menu. The IsDebug flag is kept in PlayerPrefs and changes only when CheckCode
 * receives the Code constant in a build where Build.IsDebug holds. While the flag is on,
 * ShowHideMenuTest toggles the test panel. Keyboard shortcuts and button handlers change the
 * bullet level within 1–10, skip, rewind or replay waves, and swap the ship or drone. Other
 * handlers set level progress, flip the move mode, toggle the FPS view and trigger test ads.
 */
using DG.Tweening;
using Firebase.RemoteConfig;
using Sydelio.Common;
using I2.Loc;
using Purchasing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestMenu : MonoBehaviour
{
        public const string Code = "Testdeptrai";
        public const string Mixcode = "Testdeptrai";
        public const string GiftShip5 = "ThanksForCheckGoodLuck";
        public GameObject Popup;
        public InputField InputField;
        public GameObject TestGroup;
        public GameObject FpsView;
        public Text TxtControlMode;

        /// <summary>
        /// _isDebug is written but the IsDebug getter never reads it; the getter reads PlayerPrefs
        /// instead.
        /// </summary>
        [SerializeField] private bool _isDebug;
        public bool IsDebug
        {
                // Stored under the key Code + Mixcode as 1 or 0; a missing key reads as false.
                get => PlayerPrefs.GetInt(Code + Mixcode, 0) == 1;
                set
                {
                        _isDebug = value;
                        PlayerPrefs.SetInt(Code + Mixcode, value ? 1 : 0);
                }
        }

        private void Start()
        {
                TestFireBase();
                CurrentTypePlay.text = ConfigByFireBase.Instance.SwitchMode;
                _isDebug = IsDebug;
                // Copies the stored flag into PlayerInfo.DebugTest so the game knows the debug
                // state from launch.
                GameData.Instance.PlayerInfo.DebugTest = IsDebug;

                TxtControlMode.text = GameConfig.MoveMode == 0 ? "Center" : "Offset";
                TestGroup.GetComponent<Mask>().enabled = true;
        }

        private void Update()
        {
                // The else-if chain handles at most one shortcut per frame, checking them in this
                // order; "[+]" and "[-]" are the keypad keys.
                if (Input.GetKeyDown("=") || Input.GetKeyDown("[+]"))
                {
                        IncreasePlayerBulletLevel();
                }
                else if (Input.GetKeyDown("-") || Input.GetKeyDown("[-]"))
                {
                        DecreasePlayerBulletLevel();
                }
                else if (Input.GetKeyDown("]"))
                {
                        ButtonNextWaveClick();
                }
                else if (Input.GetKeyDown("["))
                {
                        ButtonPreviousWaveClick();
                }
                else if (Input.GetKeyDown("\\"))
                {
                        ButtonReplayCurrentWaveClick();
                }
        }

        public void ButtonBulletLevelUpClick()
        {
                IncreasePlayerBulletLevel();
        }

        public void ButtonBulletLevelDown()
        {
                DecreasePlayerBulletLevel();
        }

        public void IncreasePlayerBulletLevel()
        {
                // Capped at 10; a press at level 10 is ignored.
                if (PlayerController.Instance.PlayerBulletLevel < 10)
                {
                        PlayerController.Instance.PlayerBulletLevel++;
                        Debug.Log("Bullet Level " + PlayerController.Instance.PlayerBulletLevel);
                }
        }

        public void DecreasePlayerBulletLevel()
        {
                // Floor of 1, so this menu never takes the level below 1.
                if (PlayerController.Instance.PlayerBulletLevel > 1)
                {
                        PlayerController.Instance.PlayerBulletLevel--;
                        Debug.Log("Bullet Level " + PlayerController.Instance.PlayerBulletLevel);
                }
        }

        public void ButtonFpsClick()
        {
                FpsView.SetActive(!FpsView.activeInHierarchy);
        }

        public void ButtonChangeModeClick()
        {
                // Flips between 0 and 1, and the label follows: 0 shows Center and 1 shows Offset.
                GameConfig.MoveMode = GameConfig.MoveMode == 0 ? 1 : 0;
                TxtControlMode.text = GameConfig.MoveMode == 0 ? "Center" : "Offset";
        }

        public void ButtonNextWaveClick()
        {
                LevelManager.Instance.KillAllEnemies();
        }

        public void ButtonPreviousWaveClick()
        {
                LevelManager.Instance.PlayerPreviousWave();
        }

        public void ButtonReplayCurrentWaveClick()
        {
                LevelManager.Instance.ReplayCurentWave();
        }

        public void ButtonReloadSceneClick()
        {
                // Reloads the scene at build index 0.
                SceneManager.LoadScene(0);
        }

        public void ShowHideMenuTest()
        {
                // The panel toggles only while the stored debug flag is on.
                if (IsDebug)
                        TestGroup.SetActive(!TestGroup.activeInHierarchy);
        }

        public void ChangeShip(int index)
        {
                // Sets the static index, the live player and the saved IndexShip, so the change
                // applies both now and in PlayerInfo.
                PlayerController.CurPlayerIndex = index;
                PlayerController.Instance.ChangePlayer(index);

                GameData.Instance.PlayerInfo.IndexShip = index;
        }

        public void ChangeDrone(int index)
        {
                DroneController.CurDroneIndex = index;
                GameController.Instance.DroneController.ChangeDrone(index);
        }

        public void ButtonUnlockAllMap()
        {
                // Sets progress to the game's level count; ButtonStartAt1 sets it back to 0.
                GameData.Instance.PlayerInfo.CurrentLevel = GameConfig.Instance.NumLevelOfGame;
        }

        public void ButtonStartAt1()
        {
                GameData.Instance.PlayerInfo.CurrentLevel = 0;
        }

        public Text CurrentTypePlay;
        public void CheckCode()
        {
                // Codes work only when Build.IsDebug is true. Text that matches no code is ignored
                // and stays in the field.
                if (Build.IsDebug)
                {
                        switch (InputField.text)
                        {
                                case Code:
                                        // Each entry of Code toggles the flag, clears the field
                                        // and updates PlayerInfo.DebugTest.
                                        IsDebug = !IsDebug;
                                        InputField.text = string.Empty;
                                        GameData.Instance.PlayerInfo.DebugTest = IsDebug;
                                        break;
                                case GiftShip5:
                                        // GiftShip5 raises the fifth ship's Level to 0 only when
                                        // it is below 0, leaving any ship at 0 or above unchanged.
                                        // The ship data is saved in either case.
                                        if (GameData.Instance.CurrentPlayer.Ships[4].Level < 0)
                                        {
                                                GameData.Instance.CurrentPlayer.Ships[4].Level = 0;
                                        }

                                        GameData.Instance.SaveShipData();
                                        break;
                        }
                }
        }

        public void ChangeType()
        {
                GameController.ChangeTypeGame();
                CurrentTypePlay.text = GameController.TypeGame.ToString();
        }

        public void OpenCode()
        {
                Popup.SetActive(true);
        }

        public void TestFireBase()
        {
        }

        public void TestUSA()
        {
                // The region is stored in PlayerPrefs and also applied to the running GameData.
                PlayerPrefs.SetString("Region", "USA");
                GameData.Region = "USA";
        }

        public void TestIAP()
        {

                Ads.ShowVideo("test");
        }

        public void ShowBanner()
        {
                // A full-screen ad is shown only when IsRemoveAds is false; otherwise only a log
                // line is written.
                if (GameData.IsRemoveAds == false)
                {

                        Ads.ShowFullScreen("test",
                              () => {

                              }
                              );
                }
                else
                {
                        Debug.Log(" dont Show banner");
                }
        }
}
