/*
 * Fills one achievement row from an achievement definition and the player's saved progress for it.
 * SetupData picks the tier that matches the saved level. It then writes the name, reward icon and
 * amount, progress text and fill bar. It also wires the claim button to the callback passed in by
 * the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour
{
    public Image IconReward;
    public Image ProgressBar;
    public Text NameAchieve;
    public Text ProgressNumber;
    public Text NumberReward;
    public Button Claim;
    public _2dxFX_ColorChange ColorButton;

    public Sprite Gold, Gem, Feul;

    public AchievementInfo Achieve;

    public void SetupData(AchievementInfo achieve, AchiveGameData data, Action actionClaim)
    {
        this.Achieve = achieve;
        // On a null definition the row keeps whatever it showed before; only Achieve is cleared.
        if (this.Achieve == null)
        {
            return;
        }
        // Tier choice: with 3 tiers, Level 1 uses Infos[1], while Level 5 falls back to the last
        // tier Infos[2]. An empty tier list uses a default Achieve.
        Achieve info = data.Level < this.Achieve.Infos.Count
            ? this.Achieve.Infos[data.Level]
            : (this.Achieve.Infos.Count == 0 ? new Achieve() : this.Achieve.Infos[this.Achieve.Infos.Count - 1]);
        int current = data.CurrentNumber;
        int total = info.NumberNeeded;
        // The amount takes fuel first, then gold, then gem, while the icon below checks gold, gem,
        // then fuel.
        int reward = info.RewardFuel != 0
            ? info.RewardFuel
            : (info.RewardGold != 0 ? info.RewardGold : (info.RewardGem != 0 ? info.RewardGem : 0));
        this.NameAchieve.text = string.Format("{0} {1} times", data.Name, total);
        this.IconReward.sprite = info.RewardGold != 0
            ? GameData.Instance.ImageData.GoldIcon
            : (info.RewardGem != 0
                ? GameData.Instance.ImageData.GemIcon
                : info.RewardFuel != 0 ? GameData.Instance.ImageData.FuelIcon : null);
        // Fill fraction, e.g. 3 of 10 gives 0.3; a total of 0 shows an empty bar instead of
        // dividing by zero.
        this.ProgressBar.fillAmount = total != 0 ? ((float) current) / total : 0;
        this.ProgressNumber.text = string.Format("{0} / {1}", current, total);
        this.NumberReward.text = reward.ToString();
        // Once Level passes the last tier, the claim button is hidden.
        if (data.Level < this.Achieve.Infos.Count)
        {
            this.Claim.gameObject.SetActive(true);
            this.ColorButton.enabled = current < total;
            // Rows are reused on every refresh, so old listeners are cleared first to stop one
            // click firing several claims.
            Claim.onClick.RemoveAllListeners();
            Claim.onClick.AddListener(actionClaim.Invoke);
        }
        else
        {
            this.Claim.gameObject.SetActive(false);
        }
    }
}
