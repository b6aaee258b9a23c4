using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start items on the start page: how many of each the player has, and the one chosen to spend at
/// the start of the next game (ItemSelect, -1 for none). Choosing an item the player lacks opens its shop.
/// </summary>
public class ItemPage : MonoBehaviour
{
    public int ItemSelect = -1;
    public Text[] NumberItems;
    public GameObject[] Selected;
    public PopupBuyItem PopupBuyItem;

    public void LoadData()
    {
        var numberItem = GameData.Instance.PlayerInfo.NumberItem;
        if (ItemSelect >= 0 && numberItem[ItemSelect] <= 0)
        {
            ItemSelect = -1;
        }

        for (int i = 0; i < NumberItems.Length; i++)
        {
            NumberItems[i].text = numberItem[i].ToString();
            Selected[i].SetActive(i == ItemSelect);
        }
    }

    /// <summary>
    /// A tap on item index: chooses it, or un-chooses it when it was chosen; with none of it left,
    /// or for the bomb (spent in the game by the bomb button, never at the start), shows its packs to buy instead.
    /// </summary>
    public void ItemClicked(int index)
    {
        if (ItemSelect == index)
        {
            ItemSelect = -1;
        }
        else if (index <= (int)TypeItem.Power3 && GameData.Instance.PlayerInfo.NumberItem[index] > 0)
        {
            ItemSelect = index;
        }
        else
        {
            PopupBuyItem.gameObject.SetActive(true);
            PopupBuyItem.LoadDataBuy(GameData.Instance.StartItemData.Items[index], index);
        }
        LoadData();
    }
}
