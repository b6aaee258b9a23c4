/// <summary>
/// The page before a game: the chosen ship and the start item (ItemPage).
/// </summary>
public class StartPage : PageBase
{
    public ItemPage ItemPage;
    public CombatPowerAnnoune CombatPowerAnnoune;

    private void OnEnable()
    {
        // The ship and drone chosen and saved earlier are the ones that fly.
        PlayerController.CurPlayerIndex = GameData.Instance.PlayerInfo.IndexShip;
        DroneController.CurDroneIndex = GameData.Instance.PlayerInfo.IndexDrone;
        ItemPage.LoadData();
    }

    /// <summary>
    /// PLAY: shows the fight's power and its START, unless the level costs more fuel than the player has.
    /// </summary>
    public void ButtonPlay()
    {
        if (!GameData.Instance.PlayerInfo.CheckFuel(LevelManager.Instance.Levels[LevelManager.CurrentLevelSelect].FuelCost))
        {
            UIManager.Instance.Announce.NotEnoughCurrency("Not enough fuel", TypeReward.Fuel);
            return;
        }
        CombatPowerAnnoune.gameObject.SetActive(true);
        CombatPowerAnnoune.SetData();
    }
}
