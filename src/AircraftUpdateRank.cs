/*
 * Fills in the strongest aircraft's icon, name, power, win rate and level each time it is enabled.
 * It reads the player's ship record at the index that the upgrade data gives for that aircraft's
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircraftUpdateRank : MonoBehaviour
{
    [SerializeField] private Image _aircraftShip;
    [SerializeField] private Text _aircraftName;
    [SerializeField] private Text _power;
    [SerializeField] private Text _winrate;
    [SerializeField] private Text _level;

    private void OnEnable()
    {
        var data = GameData.Instance.GetStrongestAircraft();
        var index = GameData.Instance.ShipsUpgradeData.GetIndex(data.Name);
        var shipData = GameData.Instance.CurrentPlayer.Ships[index];

        _aircraftShip.sprite = data.Icon;
        GameHelper.SetSizeFollowWidth(_aircraftShip, 120);
        _aircraftName.text = data.Name;
        // A level 0 ship shows the base power, and level n shows Levels[n - 1].
        _power.text = shipData.Level >= 1 ?
                       data.Levels[shipData.Level - 1].CombatPower.ToString() : data.CombatPower.ToString();
        // With no fights the rate shows 100 %, and 3 wins in 4 fights give 75 %.
        _winrate.text = shipData.Fight == 0 ? "100 %" :
                       ((float)shipData.Win / shipData.Fight * 100f).ToString("#,##0") + " %";
        _level.text = (shipData.Level + 1).ToString();

    }
}
