using UnityEngine;

/// <summary>
/// Holds the UI pages for every script that opens or reads one.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public HomePage HomePage;
    public StartPage StartPage;
    public SelectLevelPage SelectLevelPage;
    public SelectLevelBossPage SelectLevelBossPage;
    public GamePage GamePage;
    public PopupPage PopupPage;
    public ShopPage ShopPage;
    public CoinShopPage CoinShopPage;
    public PopupAnnounce Announce;
    public TopBar TopBar;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Ends a game played to try a ship and goes back to the ship shop.
    /// </summary>
    public void ShowShop()
    {
        GameController.Instance.IsTry = false;
        GameController.Instance.StopGame();
        GamePage.HidePage();
        TopBar.gameObject.SetActive(true);
        ShopPage.ShowPage();
    }
}
