/*
 * On enable, shows the current rank's icon and name, the one-based level and the Lp progress
 * toward the next rank, or a full bar when there is no next rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoRank : MonoBehaviour
{
    [SerializeField] private Text _name;
    [SerializeField] private Text _rank;
    [SerializeField] private Text _level;
    [SerializeField] private Text _textProgress;
    [SerializeField] private Image _currentRank;
    [SerializeField] private Image _nextRank;
    [SerializeField] private Image _currentProgress;

    private void OnEnable()
    {
        var currentRank = GameData.Instance.GetRankInfo();
        var nextRank = GameData.Instance.GetNextRank();

        _currentRank.sprite = currentRank.Icon;
        // A rank without an icon is drawn with the transparent color.
        _currentRank.color = currentRank.Icon == null ?
            DataConfig.Instance.AlphaZeroColor : Color.white;
        _rank.text = currentRank.Name;
        _level.text = (GameData.Instance.PlayerInfo.CurrentLevel + 1).ToString();

        if (nextRank != null)
        {
            _nextRank.color = Color.white;
            _nextRank.sprite = nextRank.Icon;
            // Progress counts from the current rank's threshold, so thresholds 100 and 300 with
            // 200 Lp give a fill of 0.5 and the text "200 / 300".
            float range = nextRank.Lp - currentRank.Lp;
            float current = GameData.Instance.PlayerInfo.CurrentLp - currentRank.Lp;
            _currentProgress.fillAmount = current / range;
            _textProgress.text = GameData.Instance.PlayerInfo.CurrentLp + " / " + nextRank.Lp;
        }
        else
        {
            // At the top rank the next icon is hidden and the bar is shown full.
            _nextRank.color = DataConfig.Instance.AlphaZeroColor;
            _currentProgress.fillAmount = 1f;
            _textProgress.text = string.Empty;
        }
    }
}
