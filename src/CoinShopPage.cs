/*
 * Runs the currency shop page, which has three tabs, each paired with one shop group and one
 * special pack. Awake hides every group and tab sprite and then shows the coin pair, and Start
 * fills all three groups from the shop data. Each tab handler records the static CoinShopType,
 * swaps the visible pair through SelectTab and points PackShow at the matching pack, whose setter
 * rebuilds that panel.
 */
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinShopPage : PageBase
{
    /// <summary>
    /// Because this is static, the last chosen tab type is shared by every instance and stays set
    /// after the page closes.
    /// </summary>
    public static CoinShopType CoinShopType;

    public TabScript CoinTab;
    public TabScript GemTab;
    public TabScript FuleTab;
    /// <summary>
    /// CurTab and CurContent hold the visible pair so that SelectTab knows what to hide; Awake
    /// starts them on the coin pair.
    /// </summary>
    [HideInInspector] public TabScript CurTab;

    public SpecialPackCoinShop PackShow;

    public CoinShopGroup CoinShopGroup;
    public GemShopGroup GemShopGroup;
    public FuleShopGroup FuleShopGroup;
    [HideInInspector] public ShopGroupBase CurContent;
    public Sprite LightSprite;

    public override void Awake()
    {
        base.Awake();

        HideAllContent();
        HideAllTabs();
        CurTab = CoinTab;
        CurContent = CoinShopGroup;
        PackShow.Package = GameData.Instance.ShopCoinData.C;
        CoinTab.SetSelected();
        CoinShopGroup.gameObject.SetActive(true);
    }

    private void Start()
    {
        InitShop();
    }

    public void CoinTabClicked()
    {
        CoinShopType = CoinShopType.Coin;
        SelectTab(CoinTab, CoinShopGroup);
        PackShow.Package = GameData.Instance.ShopCoinData.C;
    }

    public void GemTabClicked()
    {
        CoinShopType = CoinShopType.Gem;
        SelectTab(GemTab, GemShopGroup);
        PackShow.Package = GameData.Instance.ShopCoinData.G;
    }

    public void FuleTabClicked()
    {
        CoinShopType = CoinShopType.Fuel;
        SelectTab(FuleTab, FuleShopGroup);
        PackShow.Package = GameData.Instance.ShopCoinData.F;
    }

    /// <summary>
    /// The null checks let this run before any pair has been set. The incoming tab and group are
    /// not checked, so they must be assigned.
    /// </summary>
    public void SelectTab(TabScript tab, ShopGroupBase content)
    {
        if (CurTab)
        {
            CurTab.SetDeselected();
        }

        if (CurContent)
        {
            CurContent.gameObject.SetActive(false);
        }

        CurTab = tab;
        CurContent = content;

        CurTab.SetSelected();
        CurContent.gameObject.SetActive(true);
    }

    public void HideAllTabs()
    {
        CoinTab.SetDeselected();
        GemTab.SetDeselected();
        FuleTab.SetDeselected();
    }

    public void HideAllContent()
    {
        CoinShopGroup.gameObject.SetActive(false);
        GemShopGroup.gameObject.SetActive(false);
        FuleShopGroup.gameObject.SetActive(false);
    }

    private void InitShop()
    {
        CoinShopGroup.Init(GameData.Instance.ShopCoinData.Coins);
        GemShopGroup.Init(GameData.Instance.ShopCoinData.Gem);
        FuleShopGroup.Init(GameData.Instance.ShopCoinData.Fule);
    }
}
