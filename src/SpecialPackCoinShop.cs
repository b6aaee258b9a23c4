/*
 * Displays and sells one special pack in the currency shop. Assigning Package redraws the panel
 * and rebinds the buy button, and a pack with an empty Iap string shows the Blank sprite and hides
 * both buying and the sale badge. Dollar packs work out a struck-out old price from the sale
 * percentage. A purchase, paid in real money or gems, adds Value times one plus the rank purchase
 * bonus in the pack's TypeShop currency.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class SpecialPackCoinShop : MonoBehaviour
{
    [SerializeField] private SpecialCoinShop _package;
    [SerializeField] private Image _main;
    [SerializeField] private Text _oldPrice;
    [SerializeField] private Text _newPrice;
    [SerializeField] private Text _saleNumber;
    [SerializeField] private GameObject _sale;
    [SerializeField] private GameObject _gem;
    [SerializeField] private Button _buy;
    public Sprite Blank;

    public SpecialCoinShop Package
    {
        get { return _package; }
        set
        {
            _package = value;
            SetupUi();
            SetupButtonBuy();
        }
    }

    private void SetupUi()
    {
        // An empty Iap marks that there is no pack, even for packs priced in gems.
        if (_package.Iap.CompareTo(string.Empty) == 0)
        {
            _main.sprite = Blank;
            _buy.gameObject.SetActive(false);
            _sale.SetActive(false);
            return;
        }

        _main.sprite = _package.Icon;
        _buy.gameObject.SetActive(true);
        // The old price shows only when OldPrice is positive; for dollar packs this is then
        // replaced by whether Sale is set.
        _oldPrice.gameObject.SetActive(_package.OldPrice >= float.Epsilon);
        _gem.gameObject.SetActive(_package.BuyType == ShopCoinBuyType.Gem);

        // Non-dollar packs show the stored prices and sale text unchanged.
        if (_package.BuyType != ShopCoinBuyType.Dolar)
        {
            _oldPrice.text = string.Empty + _package.OldPrice;
            _newPrice.text = string.Empty + _package.Price;
            _sale.SetActive(!_package.Sale.Equals(string.Empty));
            _saleNumber.text = _package.Sale;
        }
        else
        {
            _newPrice.text = UnityIap.Instance.GetLocalPriceString(_package.Iap);
            _oldPrice.gameObject.SetActive(!_package.Sale.Equals(string.Empty));
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                var currency = "$";
                float price = _package.Price;
                // Sale is read as a number followed by one character, so "20%" gives a factor of
                // 0.8. A 3.99 price then gives an old price of 4.9875, printed as "$ 4.99" with
                // the "###,##0.##" pattern.
                float sales = 1 - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100.0f;
                var oldPrice = price / sales;
                _newPrice.text = currency + " " + _package.Price.ToString("###,##0.##");
                _oldPrice.text = currency + " " + oldPrice.ToString("###,##0.##");
            }
            else
            {
                string localPrice = UnityIap.Instance.GetLocalPriceString(_package.Iap);
                _newPrice.text = localPrice;
                // The currency symbol is the first character of the localized price, or the last
                // character when the first is a digit; for example, "1,99 €" gives "€".
                char currency = localPrice[0];
                if (char.IsDigit(currency))
                {
                    currency = localPrice[localPrice.Length - 1];
                }
                // The old price is recomputed from the numeric local price in the same way, so it
                // is in the store's currency.
                float price = UnityIap.Instance.GetLocalPrice(_package.Iap);
                float sales = 1 - float.Parse(_package.Sale.Substring(0, _package.Sale.Length - 1)) / 100.0f;
                var oldPrice = price / sales;
                _oldPrice.text = currency + " " + oldPrice.ToString("###,##0.##");
            }
            _sale.SetActive(!_package.Sale.Equals(string.Empty));
            _saleNumber.text = _package.Sale;
        }
    }

    private void SetupButtonBuy()
    {
        // Clearing the listeners keeps a single handler when Package is reassigned. The handler
        // reads _package at click time, so it always acts on the latest pack.
        _buy.onClick.RemoveAllListeners();
        _buy.onClick.AddListener(() =>
        {
            // The bonus is read when the button is clicked and rounded up after multiplying; Value
            // 1000 with bonus 0.25 adds 1250.
            var bonus = (decimal)GameData.Instance.GetRankInfo().PerchaseBonus + 1;
            if (_package.BuyType == ShopCoinBuyType.Dolar)
            {
                GameData.Instance.DontLoadAds();
                // The currency, the flying-icon effect and the logged event all happen only in the
                // success callback.
                UnityIap.Instance.BuyConsumable(_package.Iap, () =>
                {
                    if (_package.TypeShop == CoinShopType.Coin)
                    {
                        GameData.Instance.PlayerInfo.AddGold(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }
                    else if (_package.TypeShop == CoinShopType.Fuel)
                    {
                        GameData.Instance.PlayerInfo.AddFuel(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }
                    else if (_package.TypeShop == CoinShopType.Gem)
                    {
                         GameData.Instance.PlayerInfo.AddGem(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }

                    // Any TypeShop other than Coin or Gem is shown as fuel in the effect.
                    EffectCurrency.Instance.IconFlow(transform.position, Mathf.CeilToInt((float)(_package.Value * bonus)),
                        _package.TypeShop == CoinShopType.Coin
                            ? TypeReward.Coin
                            : (_package.TypeShop == CoinShopType.Gem ? TypeReward.Gem : TypeReward.Fuel));
                    Events.GaLogEvent("In_App_Purchase", "Buy_Success", _package.Iap);
                });
            }
            else if (_package.BuyType == ShopCoinBuyType.Gem)
            {
                // The price is truncated to an int. The pack is granted only when UseGem returns
                // true; otherwise a notice is shown.
                if (GameData.Instance.PlayerInfo.UseGem((int) _package.Price))
                {
                    if (_package.TypeShop == CoinShopType.Coin)
                    {
                        GameData.Instance.PlayerInfo.AddGold(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }
                    else if (_package.TypeShop == CoinShopType.Fuel)
                    {
                         GameData.Instance.PlayerInfo.AddFuel(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }
                    else if (_package.TypeShop == CoinShopType.Gem)
                    {
                         GameData.Instance.PlayerInfo.AddGem(Mathf.CeilToInt((float)(_package.Value * bonus)));
                    }

                    EffectCurrency.Instance.IconFlow(transform.position, Mathf.CeilToInt((float)(_package.Value * bonus)),
                        _package.TypeShop == CoinShopType.Coin
                            ? TypeReward.Coin
                            : (_package.TypeShop == CoinShopType.Gem ? TypeReward.Gem : TypeReward.Fuel));
                }
                else
                {
                    UIManager.Instance.Announce.NotEnoughCurrency("Not enought gem", TypeReward.Gem);
                }
            }
        });
    }
}
