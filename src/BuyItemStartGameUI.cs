/*
 * Shows one pack of a start item and buys it: SetData keeps the pack, item index and name and
 * fills the labels, then Buy spends the pack's gold cost and adds its items. Buy reads what
 * SetData kept, so SetData must run before the button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack of a start item in PopupBuyItem: its price in gold and how many items it gives.
/// </summary>
public class BuyItemStartGameUI : MonoBehaviour
{
    public Image Icon;
    public Text Description;
    public Text SubDescription;
    public Text Cost;
    public Button BtnBuy;

    private ItemPackInfo _info;
    private int _indexItem;
    private string _itemName;

    private void Awake()
    {
        BtnBuy.onClick.AddListener(Buy);
    }

    public void SetData(Sprite icon, ItemPackInfo info, int indexItem, string itemName)
    {
        _info = info;
        _indexItem = indexItem;
        _itemName = itemName;

        Icon.sprite = icon;
        Description.text = info.Description;
        SubDescription.text = info.SubDescription;
        Cost.text = info.Cost.ToString();
    }

    public void Buy()
    {
        // Items are added only when UseGold returns true; otherwise the not-enough-gold notice
        // shows and nothing is added.
        if (GameData.Instance.PlayerInfo.UseGold(_info.Cost))
        {
            GameData.Instance.PlayerInfo.AddItem(_indexItem, _info.NumberItem);
            Debug.Log("Bought " + _info.NumberItem + " " + _itemName);
            // Reloads the start page's item counts so the new number shows.
            UIManager.Instance.StartPage.ItemPage.LoadData();
        }
        else
        {
            UIManager.Instance.Announce.NotEnoughCurrency("Not enough gold", TypeReward.Coin);
        }
    }
}
