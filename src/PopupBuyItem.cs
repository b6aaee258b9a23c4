/*
 * Fills a purchase popup from one StartItemInfo by setting its name, its icon at native size and
 * its description, then giving one buy slot to each cost entry.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupBuyItem : MonoBehaviour
{
    public BuyItemStartGameUI[] BuyItems;

    public Image Main;
    public Text Description;
    public Text MainName;

    public void LoadDataBuy(StartItemInfo data, int index)
    {
        MainName.text = data.Name;
        Main.sprite = data.Icon;
        Main.SetNativeSize();
        Description.text = data.Description;

        for (int i = 0; i < BuyItems.Length; i++)
        {
            // With three slots and two costs, the third slot is hidden. Costs beyond the slot
            // count are not shown.
            if (i < data.Cost.Count)
            {
                BuyItems[i].SetData(data.Icon, data.Cost[i], index, MainName.text);
                BuyItems[i].gameObject.SetActive(true);
            }
            else
            {
                BuyItems[i].gameObject.SetActive(false);
            }
        }
    }
}
