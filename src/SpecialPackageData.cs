/*
 * Store package listings as an editor asset: special packages, first-purchase packages, SpecialUSA
 * packages and loyalty-point packages. Each package bundles coin, gem and fuel amounts with its
 * price, old price and sale text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpecialPackages", menuName = "Datas/SpecialPackages")]
public class SpecialPackageData : ScriptableObject
{
	public List<SpecialPackage> SpecialPackages = new List<SpecialPackage>();
	public List<SpecialPackage> FirstBuy = new List<SpecialPackage>();
	public List<SpecialUSA> SpeciallUSA = new List<SpecialUSA>();
	public List<LoyaltyPoint> LoyaltyPoint = new List<LoyaltyPoint>(); 
}

[System.Serializable]
public class SpecialPackage
{
	public Sprite Icon;
	public string Content;
	public string Iap;
	public int Coin;
	public int Gem;
	public int Fuel;
	public int RemoveAds;
	public float Price;
	public float OldPrice;
    public string Sale;
    /// <summary>
    /// -1 is the default for both unlock fields.
    /// </summary>
    public int ShipUnlock = -1;
    public int DroneUnlock = -1;
}

[System.Serializable]
public class SpecialUSA
{
	public Sprite Icon;
	public string Content;
	public string Iap;
	public int Coin;
	public int Gem;
	public int Fuel;
	public float Price;
	public float OldPrice;
    public string Sale;
    /// <summary>
    /// Two slots each, both defaulting to -1.
    /// </summary>
    public int[] ShipUnlock = new int[] { -1, -1 };
    public int[] DroneUnlock = new int[] { -1, -1 };
}
/// <summary>
/// A SpecialPackage that also grants LP and extra lives; these values match PlayerInfo.AddLP and
/// AddExtraLife.
/// </summary>
[System.Serializable]
public class LoyaltyPoint : SpecialPackage
{
	public int LP;
    public int ExtraLife;
}
