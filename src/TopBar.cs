/*
 * Shows the player's gold, gem and fuel as text. The bar subscribes to GameEvent's change events
 * in Awake, fills the texts once from GameData's PlayerInfo in Start, and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the menus with the player's gold, gem and fuel.
/// </summary>
public class TopBar : MonoBehaviour
{
    public Text TxtGold;
    public Text TxtGem;
    public Text TxtFuel;

    private void Awake()
    {
        GameEvent.OnGoldChanged += ShowGold;
        GameEvent.OnGemChanged += ShowGem;
        GameEvent.OnFuelChanged += ShowFuel;
    }

    private void Start()
    {
        PlayerInfo info = GameData.Instance.PlayerInfo;
        ShowGold(info.Gold);
        ShowGem(info.Gem);
        ShowFuel(info.Fuel, PlayerInfo.MaximumFuel);
    }

    /// <summary>
    /// The events are static, so without this they would keep calling a destroyed bar.
    /// </summary>
    private void OnDestroy()
    {
        GameEvent.OnGoldChanged -= ShowGold;
        GameEvent.OnGemChanged -= ShowGem;
        GameEvent.OnFuelChanged -= ShowFuel;
    }

    private void ShowGold(int gold)
    {
        TxtGold.text = gold.ToString();
    }

    private void ShowGem(int gem)
    {
        TxtGem.text = gem.ToString();
    }

    private void ShowFuel(int fuel, int maximum)
    {
        // Fuel shows as current over maximum: 3 and 5 give "3/5".
        TxtFuel.text = fuel + "/" + maximum;
    }
}
