/*
 * Fills one panel of rank bonuses from a RankInfo, or shows every row at full opacity when there
 * is none.
 */
using UnityEngine;

public class ControllerBonus : MonoBehaviour
{
    [SerializeField] private BonusRankColor _purchase;
    [SerializeField] private BonusRankColor _discount;
    [SerializeField] private BonusRankColor _spin;
    [SerializeField] private BonusRankColor _coinReward;
    [SerializeField] private BonusRankColor _coinIncome;

    public void UpdateData(RankInfo info)
    {
        if (info != null)
        {
            // Fractions are shown as percent with G7 formatting, so 0.05 shows "5 %".
            _purchase.SetContent("Purchase bonus " + (info.PerchaseBonus * 100f).ToString("G7") + " %");
            _discount.SetContent("Discount " + (info.Discount * 100f).ToString("G7") + " %");
            // These three rows keep their text, and only their opacity shows whether the rank
            // grants them.
            _spin.SetState(info.IsSpinReward);
            _coinReward.SetState(info.IsDoubleQuest);
            _coinIncome.SetState(info.IsDoubleCoinInCome);
        }
        else
        {
            _purchase.SetState(true);
            _discount.SetState(true);
            _spin.SetState(true);
            _coinReward.SetState(true);
            _coinIncome.SetState(true);
        }
    }
}
