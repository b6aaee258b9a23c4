/*
 * Fills one mission row from a mission definition and its current progress. It sets the name, the
 * reward icon and amount, and the progress text and fill bar. The claim button is shown until the
 * mission is marked as collected. That button is bound to the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : MonoBehaviour
{
    public Image IconReward;
    public Image ProgressBar;
    public Text NameAchieve;
    public Text ProgressNumber;
    public Text NumberReward;
    public Button Claim;
    public _2dxFX_ColorChange ColorButton;

    public void SetupData(MissionInfo mission, CurrentMission current, Action actionClaim)
    {
        int currentCount = current.Current;
        int total = mission.NumberNeeded;
        // The amount prefers fuel, then gold, then gem, and is 0 when none is set. The icon checks
        // gold before gem and fuel.
        int reward = mission.RewardFuel != 0
            ? mission.RewardFuel
            : (mission.RewardGold != 0 ? mission.RewardGold : (mission.RewardGem != 0 ? mission.RewardGem : 0));
        this.NameAchieve.text = string.Format("{0} {1} times", mission.Name, total);
        this.IconReward.sprite = mission.RewardGold != 0
            ? GameData.Instance.ImageData.GoldIcon
            : (mission.RewardGem != 0
                ? GameData.Instance.ImageData.GemIcon
                : mission.RewardFuel != 0 ? GameData.Instance.ImageData.FuelIcon : null);
        // E.g. 4 of 5 gives 0.8; a total of 0 yields 0.
        this.ProgressBar.fillAmount = total != 0 ? ((float) currentCount) / total : 0;
        this.ProgressNumber.text = string.Format("{0} / {1}", currentCount, total);
        this.NumberReward.text = reward.ToString();
        // Visibility depends only on WasGet, not on progress, so an unfinished mission still shows
        // the button.
        if (!current.WasGet)
        {
            this.Claim.gameObject.SetActive(true);
            // The effect component is on only while progress is below the target.
            this.ColorButton.enabled = currentCount < total;
            // Clearing old listeners keeps reused rows from stacking claim callbacks.
            Claim.onClick.RemoveAllListeners();
            Claim.onClick.AddListener(actionClaim.Invoke);
        }
        else
        {
            this.Claim.gameObject.SetActive(false);
        }
    }
}
