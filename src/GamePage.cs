/*
 * In-game HUD with a wave banner, a zero-padded score, a boss bar and a bomb button with a
 * cooldown. Awake points the page's back action at the pause popup and subscribes to score
 * changes. Pausing the app also opens the pause popup, unless a popup is already up. ButtonBomb
 * spends item 3, throws a bomb through PlayerController, and starts CountDownThrow. That coroutine
 * drains ImgColddown over _timeBombAvaliable seconds before another throw is allowed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GamePage : PageBase
{
        public Text TxtWave;
        public Text TxtScore;
        public Text NumberBomb;
        public Animator WaveViewAnim;
        public PlayerBulletLevelView BulletLevelView;
        public BossHpBar BossHpBar;

        public Image ImgColddown;
        public Image BombBound;
        public Image BombIcon;

        [SerializeField] private float _timeBombAvaliable = 20;

        public override void Awake()
        {
                base.Awake();
                PageBaseBackClicked = ButtonPauseClick;
                WaveViewAnim.gameObject.SetActive(false);
                GameController.OnInGameScoreChanged += () =>
                {
                        // The "000000" format pads the score to six digits, so a score of 42 reads
                        // 000042.
                        TxtScore.text = GameController.InGameScore.ToString("000000");
                };
        }

        private void OnEnable()
        {
                SetBombShow();
                // ResetInfor needs PlayerController.Instance; when it is still null here, the call
                // in Start handles the first show.
                if (PlayerController.Instance != null)
                {
                        ResetInfor();
                }
        }

        private void Start()
        {
                ResetInfor();
        }

        private void OnApplicationPause(bool isPause)
        {
                // Skipped while the popup page is active, so an open popup is not replaced by the
                // pause popup.
                if (isPause && !UIManager.Instance.PopupPage.gameObject.activeInHierarchy)
                {
                        Debug.Log("Still here");
                        ButtonPauseClick();
                }
        }

        void ResetInfor()
        {
                TxtScore.text = "000000";
                PlayerController.Instance.canThrowBomb = true;
                ImgColddown.fillAmount = 0;
        }
        public void ViewWave(string content)
        {
                WaveViewAnim.gameObject.SetActive(true);
                if (!TxtWave.gameObject.activeInHierarchy)
                {
                        TxtWave.gameObject.SetActive(true);
                }
                TxtWave.text = content;
                // Play("Show", -1, 0) restarts the animation from its beginning, even if it was
                // already playing.
                if (WaveViewAnim.gameObject.activeInHierarchy)
                    WaveViewAnim.Play("Show", -1, 0);
        }

        public void StopGame()
        {
                TxtWave.gameObject.SetActive(false);
        }

        public void ButtonPauseClick()
        {
                UIManager.Instance.PopupPage.ShowGamePausePopup();
        }

        public void ButtonBomb()
        {
                // canThrowBomb is checked first, so during the cooldown UseItem is never called
                // and no bomb is spent.
                if (PlayerController.Instance.canThrowBomb && GameData.Instance.PlayerInfo.UseItem(3))
                {
                        Debug.Log("Spawn bomb now");
                        PlayerController.Instance.canThrowBomb = false;
                        PlayerController.Instance.ThrowBomb();
                        StartCoroutine(CountDownThrow());
                        SetBombShow();
                }
                else
                {
                        Debug.Log("Cant Spawn bomb now");
                }
        }

        IEnumerator CountDownThrow()
        {
                float deltaTime = .01f;
                var wait = Yielders.Get(deltaTime);
                float timer = 0;
                while (timer < _timeBombAvaliable)
                {
                        // Elapsed time comes from Time.deltaTime, not from the wait length. With
                        // the default 20 s, after 5 s the fill is 1 - 5/20 = 0.75.
                        timer += Time.deltaTime;
                        ImgColddown.fillAmount = 1 - timer / _timeBombAvaliable;
                        yield return wait;

                }
                PlayerController.Instance.canThrowBomb = true;
        }

        void SetBombShow()
        {

                NumberBomb.text = GameData.Instance.PlayerInfo.NumberItem[3].ToString();
                // (white + black) / 2 gives grey (0.5, 0.5, 0.5, 1) when item 3 can't be used. The
                // four graphics are recoloured only when the colour changes.
                var color = GameData.Instance.PlayerInfo.CanUseItem(3) ? Color.white : (Color.white + Color.black) / 2;
                if (color != NumberBomb.color)
                {
                        NumberBomb.color = color;
                        BombBound.color = color;
                        BombIcon.color = color;
                        ImgColddown.color = color;
                }
        }
}
