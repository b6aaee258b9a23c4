/*
 * Currency store listings as an editor asset. It has three SpecialCoinShop featured offers plus
 * lists of ShopCoinInfor offers for coins, gems and fuel. Each offer has an icon, text, an Iap
 * string, an amount, a price and a buy type; featured offers add an old price, a sale label and a
 * shop type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShopCoinData", menuName = "Datas/ShopCoinData")]
public class ShopCoinData : ScriptableObject
{
	public SpecialCoinShop C;
	public SpecialCoinShop G;
	public SpecialCoinShop F;
	public List<ShopCoinInfor> Coins = new List<ShopCoinInfor>();
	public List<ShopCoinInfor> Gem = new List<ShopCoinInfor>();
	public List<ShopCoinInfor> Fule = new List<ShopCoinInfor>();
}

[System.Serializable]
public class ShopCoinInfor
{
	public Sprite Icon;
	public string Content;
	public string Iap;
	public int Value;
	public float Price;

    public ShopCoinBuyType BuyType;
}

[System.Serializable]
public class SpecialCoinShop
{
	public Sprite Icon;
    public string Content;
    public string Iap;
    public int Value;
	public float OldPrice;
	public string Sale;
	public float Price;
	public CoinShopType TypeShop;
    public ShopCoinBuyType BuyType;
}
