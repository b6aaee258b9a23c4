/*
 * Shows one currency offer in the shop and handles buying it with gems, with real money or by
 * watching a rewarded video. Setting Infor rebuilds the texts, icons and buy button. A zero price
 * marks a video offer, which gets a rotating light and is bound to a shared countdown that sends
 * back its free amount and button state through ChangeStatus and SetNewValue. Every successful
 * purchase path ends in ExchangeSuccess. Gem-priced offers subscribe to gem changes in OnEnable
 * and unsubscribe in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class ShopCoinItem : MonoBehaviour
{
    [SerializeField] private ShopCoinInfor _infor;
    /// <summary>
    /// Decides which currency ExchangeSuccess adds, which countdown a video offer uses and the
    /// content colour. It is serialized on the item and not taken from _infor.
    /// </summary>
    [SerializeField] private TypeReward _type;
    public Image Icon;
    public Text TextContent;
    public Text TextPrice;
    public GameObject CurrencyIcon;
    public GameObject WatchVideoIcon;
    public Button btnBuy;
    public Text TxtSub;
    private Image _btnImage;

    /// <summary>
    /// Set only once for a video offer, so later Infor assignments skip creating the light and
    /// picking a countdown.
    /// </summary>
    private LocalCountDownForCurrency _countDown;

    public ShopCoinInfor Infor
    {
        get { return _infor; }
        set
        {
            _infor = value;
            SetupUi();
        }
    }

    /// <summary>
    /// Run from the component's context menu, this finds the child parts by fixed names. A missing
    /// child makes GetComponent throw instead of leaving a null field.
    /// </summary>
    [ContextMenu("Init")]
    public void Init()
    {
        Icon = transform.Find("Icon").GetComponent<Image>();
        TextContent = transform.Find("Text").GetComponent<Text>();
        btnBuy = transform.Find("BtnBuy").GetComponent<Button>();
        Transform bound = transform.Find("BtnBuy").Find("Bound");
        TextPrice = bound.Find("Text").GetComponent<Text>();
        CurrencyIcon = bound.Find("ImgCurrency").gameObject;
        WatchVideoIcon = bound.Find("IconCamera").gameObject;
        TxtSub = transform.Find("TxtSub").GetComponent<Text>();
        if (TxtSub)
        {
            TxtSub.text = string.Empty;
        }
    }

    void OnEnable()
    {
        if (_infor.BuyType == ShopCoinBuyType.Gem)
        {
            GameEvent.OnGemChanged += UpdateGem;
            UpdateGem(0);
        }

        // Runs the text setup again on enable, because the rank bonus and the connectivity read
        // there can change between showings.
        var isVideo = _infor.Price < float.Epsilon;
        SetupInfoShow(isVideo);

        if (_countDown)
        {
            SetNewValue(_countDown.GetCurrent);
        }
    }

    void OnDisable()
    {
        if (_infor.BuyType == ShopCoinBuyType.Gem)
        {
            GameEvent.OnGemChanged -= UpdateGem;
        }
    }

    public void UpdateGem(int value)
    {
        // Shows the active sprite only when CheckGem accepts the price. The int argument is not
        // used.
        btnBuy.image.sprite = GameData.Instance.PlayerInfo.CheckGem(_infor.Price)
            ? DataConfig.Instance.BtnActive
            : DataConfig.Instance.BtnDeactive;
        btnBuy.image.SetNativeSize();
    }

    private void SetupUi()
    {
        var isVideo = _infor.Price < float.Epsilon;
        SetupInfoShow(isVideo);

        if (isVideo && !_countDown)
        {
            CreateLight();

            switch (_type)
            {
                case TypeReward.Coin:
                    _countDown = CountDownController.Instance.CountDownFreeGold;
                    break;
                case TypeReward.Gem:
                    _countDown = CountDownController.Instance.CountDownFreeGem;
                    break;
                case TypeReward.Fuel:
                    _countDown = CountDownController.Instance.CountDownFreeFuel;
                    break;
            }

            if (_countDown)
            {
                SetNewValue(_countDown.GetCurrent);
                // Gives the countdown ChangeStatus, SetNewValue and a setter for TxtSub as its
                // callbacks.
                _countDown.SetAction(ChangeStatus, SetNewValue, (string text) => { TxtSub.text = text; });
                TextContent.text = "Get free " + _countDown.GetCurrent;
            }
        }

        if (btnBuy)
        {
            _btnImage = btnBuy.GetComponent<Image>();
            // Paid offers always show the active sprite; video offers show it only while the
            // countdown's CanWatch holds.
            _btnImage.sprite = _countDown
                ? (_countDown.CanWatch ? DataConfig.Instance.BtnActive : DataConfig.Instance.BtnDeactive)
                : DataConfig.Instance.BtnActive;
            _btnImage.SetNativeSize();
            SetupButtonBuy(isVideo);
        }
    }

    private void SetupInfoShow(bool isVideo)
    {
        var bonus = GameData.Instance.GetRankInfo().PerchaseBonus;

        Icon.sprite = _infor.Icon;
        // The bonus part is the ceiling of bonus times Value, computed in decimal. Bonus 0.15 with
        // Value 333 gives 49.95, shown as " + 50", and a zero bonus adds nothing.
        TextContent.text = _infor.Content + (bonus > float.Epsilon? (" + " + Mathf.CeilToInt((float)((decimal)bonus * _infor.Value))): string.Empty);

        TextContent.color = isVideo ? Color.white : _type == TypeReward.Coin ? DataConfig.Instance.GoldColor :
            _type == TypeReward.Gem ? DataConfig.Instance.GemColor : DataConfig.Instance.FuelColor;

        // When online, a paid offer with a store id shows the store's localized price, and any
        // other offer shows the raw Price. When offline, video offers show nothing and dollar
        // offers get a "$ " prefix.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!isVideo && string.Compare(_infor.Iap, string.Empty, StringComparison.Ordinal) != 0)
            {
                TextPrice.text = UnityIap.Instance.GetLocalPriceString(_infor.Iap);
            }
            else
            {
                TextPrice.text = string.Empty + _infor.Price;
            }
        }
        else
        {
            TextPrice.text = isVideo ? string.Empty : (_infor.BuyType == ShopCoinBuyType.Dolar ? "$ " : string.Empty) + Infor.Price;
        }

        TextPrice.color = _infor.BuyType == ShopCoinBuyType.Dolar
            ? DataConfig.Instance.DolarColor
            : DataConfig.Instance.GemPriceColor;
        TextPrice.gameObject.SetActive(!isVideo);
        CurrencyIcon.SetActive(_infor.BuyType == ShopCoinBuyType.Gem && !isVideo);
        WatchVideoIcon.SetActive(isVideo);
    }

    /// <summary>
    /// Builds a rotating image at the icon's anchors and position, made the first sibling so it
    /// draws behind the other children.
    /// </summary>
    private void CreateLight()
    {
        GameObject g = new GameObject("Light");
        Image img = g.AddComponent<Image>();
        img.sprite = UIManager.Instance.CoinShopPage.LightSprite;
        g.AddComponent<AutoRotate>();
        if (img.sprite != null)
            GameHelper.SetSizeFollowWidth(img, 200);
        g.transform.SetParent(this.transform);
        // SetParent keeps the world transform, so the local scale is reset to one to match the
        // parent.
        g.transform.localScale = Vector3.one;
        g.GetComponent<RectTransform>().anchorMin = this.Icon.GetComponent<RectTransform>().anchorMin;
        g.GetComponent<RectTransform>().anchorMax = this.Icon.GetComponent<RectTransform>().anchorMax;
        g.GetComponent<RectTransform>().anchoredPosition = this.Icon.GetComponent<RectTransform>().anchoredPosition;
        g.transform.SetAsFirstSibling();
        g.transform.position = Icon.transform.position;
    }

    private void SetupButtonBuy(bool isVideo)
    {
        // Clearing the listeners first means repeated Infor assignments leave only one handler.
        // isVideo is captured as it was at setup time.
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(() =>
        {
            if (!isVideo)
            {
                if (_infor.BuyType == ShopCoinBuyType.Gem)
                {
                    // The price is truncated to an int, and the reward is given only when UseGem
                    // returns true; otherwise a not-enough notice is shown.
                    if (GameData.Instance.PlayerInfo.UseGem((int) _infor.Price))
                    {
                        ExchangeSuccess();
                    }
                    else
                    {
                        UIManager.Instance.Announce.NotEnoughCurrency("Not enough " + _infor.BuyType, TypeReward.Gem);
                    }
                }
                else if (_infor.BuyType == ShopCoinBuyType.Dolar)
                {
                    GameData.Instance.DontLoadAds();
                    UnityIap.Instance.BuyConsumable(Infor.Iap, () =>
                    {
                        ExchangeSuccess();
                        Events.GaLogEvent("In_App_Purchase", "Buy_Success", _infor.Iap);
                    });
                }
            }
            else
            {
                // Needs both the countdown's CanWatch and a ready video. The countdown starts
                // before the ad is shown, the reward callback grants the amount and refreshes it,
                // and the other callback cancels the countdown.
                if (_countDown.CanWatch && Ads.CheckHasVideo())
                {
                    _countDown.StartCount();
                    GameData.Instance.DontLoadAds();
                    Ads.ShowVideo("Watch_Coin", () =>
                    {
                        ExchangeSuccess();
                        SetNewValue(_countDown.GetCurrent);
                    }, () => { _countDown.Cancel(); }, 0.2f);
                }
            }
        });
    }

    /// <summary>
    /// The multiplier is one plus the rank bonus, and results are rounded up: Value 500 with bonus
    /// 0.2 adds 600, and Value 333 with 0.15 adds 383. Coin and gem purchases also advance their
    /// quest, but fuel purchases do not.
    /// </summary>
    private void ExchangeSuccess()
    {
        var bonus = (decimal)GameData.Instance.GetRankInfo().PerchaseBonus + 1;
        switch (_type)
        {
            case TypeReward.Coin:
                GameData.Instance.PlayerInfo.AddGold(Mathf.CeilToInt((float)(_infor.Value * bonus)));
                QuestController.Instance.Progress(TypeQuest.BuyGold);
                break;
            case TypeReward.Fuel:
                GameData.Instance.PlayerInfo.AddFuel(Mathf.CeilToInt((float)(_infor.Value * bonus)));
                break;
            case TypeReward.Gem:
                GameData.Instance.PlayerInfo.AddGem(Mathf.CeilToInt((float)(_infor.Value * bonus)));
                QuestController.Instance.Progress(TypeQuest.BuyGem);
                break;
        }

        EffectCurrency.Instance.IconFlow(transform.position, Mathf.CeilToInt((float)(_infor.Value * bonus)), _type == TypeReward.Coin ? TypeReward.Coin : (_type == TypeReward.Gem ? TypeReward.Gem : TypeReward.Fuel));
    }

    public void ChangeStatus(bool isDone, int currentCoin)
    {
        // The button is active only when the countdown is done, the amount is positive and a video
        // is ready. A done state also clears the sub text.
        btnBuy.GetComponent<Image>().sprite = isDone && currentCoin > 0 && Ads.CheckHasVideo()
            ? DataConfig.Instance.BtnActive
            : DataConfig.Instance.BtnDeactive;
        btnBuy.GetComponent<Image>().SetNativeSize();
        if (isDone)
        {
            TxtSub.text = string.Empty;
        }
    }

    /// <summary>
    /// Overwrites the stored Value, so the next ExchangeSuccess pays this amount.
    /// </summary>
    public void SetNewValue(int newValue)
    {
        _infor.Value = newValue;
        TextContent.text = "Get free " + newValue;
    }
}
