/*
 * Gives each data entry one ShopCoinItem. The template already under the parent counts as the
 * first item, so only Count minus one copies are made, and child i then receives entry i. An empty
 * list makes no copies and assigns nothing.
 */
using System.Collections.Generic;

public class CoinShopGroup : ShopGroupBase
{
    public void Init(List<ShopCoinInfor> data)
    {
        var length = data.Count;

        var rect = ItemPrefab.transform.parent;
        for (int i = 0; i < length - 1; ++i)
        {
            Instantiate(ItemPrefab, rect);
        }

        for (int i = 0; i < length; ++i)
        {
            var instance = rect.GetChild(i).GetComponent<ShopCoinItem>();
            if (instance)
            {
                instance.Infor = data[i];
            }
        }
    }
}
