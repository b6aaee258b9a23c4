/// <summary>
/// The page before a game: the chosen ship and the start item (ItemPage).
/// </summary>
public class StartPage : PageBase
{
    public ItemPage ItemPage;

    private void OnEnable()
    {
        // The ship chosen and saved earlier is the one that flies.
        PlayerController.CurPlayerIndex = GameData.Instance.PlayerInfo.IndexShip;
        ItemPage.LoadData();
    }
}
