/*
 * Shows the end-of-level results each time the popup is enabled. It shows the mode label, the
 * score and the best score, and the coins earned. In endless mode it also shows the best wave. It
 * offers a rewarded video that doubles the coins once per opening. OnEnable resets the video flag
 * and fills every optional widget, skipping any that is unassigned. ButtonVideoDoubleCoin plays
 * the video, and its completion callback adds the extra gold and animates the coin text. OnDisable
 * makes the floating coin label transparent again.
 */
using DG.Tweening;
using Sydelio.Common;
using Sydelio.Common.Core;
using UnityEngine;
using UnityEngine.UI;

public class PopupWinGame : MonoBehaviour
{
    public Text Mode, Level, NumberScore;
    public Text HighestScore;
    public Text HighestWave, Coin, CoinUp;
    public GameObject HighestWaveShow;
    public _2dxFX_ColorChange BtnVideo;
    public GameObject BtnNext;
    public GameObject EfxDoubleCoin;
    /// <summary>
    /// Reset on every opening and set only by the video callback, so doubling can happen at most
    /// once per opening.
    /// </summary>
    [SerializeField] private bool wasSeenVideo;

    public PopupWinGame()
    {
    }

    void OnEnable()
    {
        wasSeenVideo = false;
        GameData.Instance.PlayerInfo.FinishLevel();
        // Story levels are shown 1-based (index 0 becomes "1"), endless shows the current wave,
        // and other modes show nothing.
        string level = LevelManager.PlayMode == ModePlay.Story
            ? (LevelManager.CurrentLevelSelect + 1).ToString()
            : (LevelManager.PlayMode == ModePlay.Endless ? LevelManager.Instance.CurrentEndless.ToString() : string.Empty);
        string inGameScore = GameController.InGameScore.ToString();
        string highestScore = LevelManager.PlayMode == ModePlay.Story
            ? GameData.Instance.PlayerInfo.HighestScore[LevelManager.CurrentLevelSelect].ToString()
            : (LevelManager.PlayMode == ModePlay.Endless
                ? GameData.Instance.PlayerInfo.EndlessHighestScore.ToString()
                : string.Empty);
        // E.g. story index 2 gives "LEVEL 3", endless wave 7 gives "ENDLESS:  7" with two spaces,
        // and other modes give "BOSS " with a trailing space.
        this.Mode.text = (LevelManager.PlayMode == ModePlay.Story ? "LEVEL" :
            (LevelManager.PlayMode == ModePlay.Endless ? "ENDLESS: " : "BOSS")) +
                         " " + level;
        if (this.HighestWaveShow)
        {
            this.HighestWaveShow.SetActive(LevelManager.PlayMode == ModePlay.Endless);
        }

        if (this.NumberScore)
        {
            this.NumberScore.text = inGameScore;
        }

        if (this.HighestScore)
        {
            this.HighestScore.text = highestScore;
        }

        if (this.Coin)
        {
            this.Coin.text = GameController.InGameCoin.ToString();
        }

        if (this.BtnVideo)
        {
            // -1 while a video is available and not yet watched, otherwise 0.
            this.BtnVideo._Saturation = (Ads.CheckHasVideo() && !wasSeenVideo) ? -1 : 0;
        }

        if (this.EfxDoubleCoin)
        {
            this.EfxDoubleCoin.SetActive(Ads.CheckHasVideo() && !wasSeenVideo);
        }

        // Depends on the SetActive call above, so the best wave is filled only in endless mode. It
        // shows the larger of the current and stored wave.
        if (this.HighestWaveShow && this.HighestWaveShow.activeInHierarchy)
        {
            this.HighestWave.text = LevelManager.Instance.CurrentEndless >
                                    GameData.Instance.PlayerInfo.EndlessHighestWave
                ? LevelManager.Instance.CurrentEndless.ToString()
                : GameData.Instance.PlayerInfo.EndlessHighestWave.ToString();
        }

        if (this.CoinUp)
        {
            this.CoinUp.gameObject.SetActive(Ads.CheckHasVideo());
            // The coin label is only toggled here and never made opaque; OnDisable zeroes its
            // alpha.
            this.CoinUp.text = "+ " + GameController.InGameCoin;
        }

        if (this.BtnNext)
        {
            this.BtnNext.SetActive(!(LevelManager.PlayMode == ModePlay.Endless));
        }
    }

    void OnDisable()
    {
        if (this.CoinUp)
        {
            // Color is a struct, so it is copied, changed and assigned back.
            var color = this.CoinUp.color;
            color.a = 0f;
            this.CoinUp.color = color;
        }
    }


    /// <summary>
    /// Does nothing after a successful watch in this opening. The placement name passed to the ad
    /// depends on the play mode.
    /// </summary>
    public void ButtonVideoDoubleCoin()
    {
        SoundController.Instance.RunClickSound();
        if (!wasSeenVideo)
        {
            GameData.Instance.DontLoadAds();
            Ads.ShowVideo(
                LevelManager.PlayMode == ModePlay.Story
                    ? "Watch_Coin_Double"
                    : LevelManager.PlayMode == ModePlay.Endless ? "Watch_Coin_Double_Endless" : "Boss",
                () =>
                {
                    wasSeenVideo = true;
                    if (this.EfxDoubleCoin)
                    {
                        this.EfxDoubleCoin.SetActive(false);
                    }

                    if (this.CoinUp)
                    {
                        this.CoinUp.gameObject.SetActive(false);
                    }

                    if (this.Coin)
                    {
                        // Parses the number written in OnEnable and counts it up to double, e.g.
                        // 40 to 80 over 2 seconds.
                        this.Coin.DOText((int.Parse(this.Coin.text) * 2).ToString(), 2f, false, ScrambleMode.Numerals)
                            .SetEase(Ease.Linear);
                    }

                    // The coins earned are added once more as gold, which makes up the doubling.
                    GameData.Instance.PlayerInfo.AddGold(GameController.InGameCoin);
                    this.BtnVideo._Saturation = 0;
                }, null, .2f);
        }
    }
}
