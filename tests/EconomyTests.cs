/*
 * Drives a fresh TestGame per test through scene button paths and command lines, then checks the
 * player's gold, gems and fuel, the popups and the countdowns. The assertions rely on a new
 * player's state: 1000 gold, no gems, and 20 fuel, which is also the maximum. Tests that span
 * restarts keep the DataPath of the first game and open it again with a second TestGame. Logged
 * captures console output around game.Run, so the texts that the currency effects, the ads and the
 * billing print can be matched.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The economy (J15..J18): currency shop, double coin, daily reward and fuel, through the scene's buttons.
public class EconomyTests
{
    /// <summary>
    /// Scene paths under the shop page; click and FindPath need them to match the scene hierarchy
    /// exactly, spelling included.
    /// </summary>
    const string Shop = "UIManager/CoinShopPage/";
    const string FuelItems = Shop + "FuleShopGroup/Scroll/Content/";
    const string CoinItems = Shop + "CoinShopGroup/Scroll/Content/";

    static PlayerInfo Player => GameData.Instance.PlayerInfo;

    // Runs command lines and returns what they printed, with the game's log lines (EffectCurrency's among them).
    static string Logged(TestGame game, params string[] lines)
    {
        // Console.Out is swapped for a writer built from log and the previous output, so lines
        // printed while the commands run are captured; finally restores the previous writer even
        // when Run throws.
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(new TestGame.Tee(log, old));
        // The result is Run's own return text followed by everything captured, so one Contains
        // covers both.
        try { return game.Run(lines) + log; }
        finally { Console.SetOut(old); }
    }

    /// <summary>
    /// Reads the progress of the first achievement entry of that quest type, e.g. 1 after one daily
    /// claim.
    /// </summary>
    static int AchieveCount(TypeQuest type) =>
        QuestController.Instance.AchieveProgress.Find(a => a.Type == type).CurrentNumber;

    [Fact]
    public void TheCurrencyShopSwitchesTabsExchangesGemsAndLeavesDollarPurchasesUnpaid()
    {
        using var game = new TestGame();
        game.Wait(1);
        // 150 gems pay for the 20-gem fuel item and the 100-gem special pack below, leaving 30.
        Player.AddGem(150);
        Player.AddLP(1000); // Captain: 20 % purchase bonus
        game.Run("click UIManager/TopBar/ButtonFuel", "wait 1");
        Assert.True(Commands.FindPath(Shop + "FuleShopGroup").activeInHierarchy);
        Assert.False(Commands.FindPath(Shop + "CoinShopGroup").activeInHierarchy);
        game.Run("click " + Shop + "TabGem");
        Assert.True(Commands.FindPath(Shop + "GemShopGroup").activeInHierarchy);
        Assert.False(Commands.FindPath(Shop + "FuleShopGroup").activeInHierarchy);
        Assert.Same(GameData.Instance.ShopCoinData.G, UIManager.Instance.CoinShopPage.PackShow.Package);
        game.Run("click " + Shop + "TabFuel");
        Assert.Same(GameData.Instance.ShopCoinData.F, UIManager.Instance.CoinShopPage.PackShow.Package);

        // 10 fuel (+20 %) for 20 gems; the change is shown by EffectCurrency.
        string shown = Logged(game, "click " + FuelItems + "Item(Clone)#1/BtnBuy", "wait 1");
        // 150 - 20 = 130 gems; 20 starting fuel + 10 + 2 (20 % of 10) = 32.
        Assert.Equal((130, 32), (Player.Gem, Player.Fuel));
        Assert.Contains("Gem -20", shown);
        Assert.Contains("Fuel +12", shown);
        Assert.Contains("Fuel x12 flies to the top bar", shown);

        // The special fuel pack: 100 fuel (+20 %) for 100 gems.
        game.Run("click " + Shop + "SpecialPack/ButtonBuy", "wait 1");
        // 130 - 100 = 30 gems; 32 + 100 + 20 = 152 fuel, above the maximum of 20, so bought fuel
        // is not capped there.
        Assert.Equal((30, 152), (Player.Gem, Player.Fuel));

        // Dollar items go to the billing stand-in, which answers unpaid: nothing is added.
        int gold = Player.Gold;
        shown = Logged(game, "click " + FuelItems + "Item(Clone)#3/BtnBuy", "click " + Shop + "TabCoin",
            "click " + Shop + "SpecialPack/ButtonBuy", "wait 1");
        Assert.Contains("unpaid", shown);
        // Gold, gems and fuel all keep their values after the three dollar clicks.
        Assert.Equal((gold, 30, 152), (Player.Gold, Player.Gem, Player.Fuel));
    }

    [Fact]
    public void TooFewGemsAnnouncesWithAShopButtonToTheGemTab()
    {
        using var game = new TestGame();
        game.Wait(1);
        // A new player has 1000 gold and no gems, so the gem-priced coin item is refused and
        // nothing is spent.
        game.Run("click UIManager/HomePage/ButtonCoinShop", "wait 1", "click " + CoinItems + "Item(Clone)#1/BtnBuy");
        Assert.Equal((1000, 0), (Player.Gold, Player.Gem));
        Assert.Contains("Not enough Gem", game.Run("show UIManager/PopupAnnounce"));
        game.Run("click UIManager/PopupAnnounce/GetRewardAnnounce/ShopButton", "wait 1");
        // The shop button closes the announcement and opens the shop on the gem tab, not on the
        // coin tab the click came from.
        Assert.False(Commands.FindPath("UIManager/PopupAnnounce/GetRewardAnnounce").activeInHierarchy);
        Assert.True(Commands.FindPath(Shop + "GemShopGroup").activeInHierarchy);
    }

    // The bonus is a percentage of whole items, added exactly as shown (15 % of 12000 is 1800, not 1801).
    [Fact]
    public void TheRankBonusIsAddedToGemExchangesAsShown()
    {
        using var game = new TestGame();
        game.Wait(1);
        // 500 LP gives the 15 % rank, unlike the 1000 LP and 20 % of the first test.
        Player.AddLP(500);
        Player.AddGem(100);
        int gold0 = Player.Gold;
        game.Run("click UIManager/TopBar/ButtonGold", "wait 1");
        // The label shows 12000 plus 15 % = 1800, and the purchase must credit the same 13800 the
        // player was shown.
        Assert.Equal("12000 Gold + 1800", Commands.FindPath(CoinItems + "Item(Clone)#2/Text").GetComponent<Text>().text);
        game.Run("click " + CoinItems + "Item(Clone)#2/BtnBuy", "wait 1");
        Assert.Equal(gold0 + 13800, Player.Gold);
    }

    [Fact]
    public void AFreeItemPlaysAVideoRewardsAndRefusesWhileItCoolsDown()
    {
        using var game = new TestGame();
        game.Wait(1);
        game.Run("click UIManager/TopBar/ButtonFuel", "wait 1");
        string shown = Logged(game, "click " + FuelItems + "Item/BtnBuy", "wait 1");
        Assert.Contains("watched to the end", shown);
        // 20 + 2 from the first video; the free item then cools down, so the second click adds
        // nothing.
        Assert.Equal(22, Player.Fuel);
        Assert.False(CountDownController.Instance.CountDownFreeFuel.CanWatch);

        game.Run("click " + FuelItems + "Item/BtnBuy", "wait 1");
        Assert.Equal(22, Player.Fuel);

        // After the 5 minutes between videos the next one gives the next amount.
        game.Run("wait 300", "click " + FuelItems + "Item/BtnBuy", "wait 1");
        // The 300 seconds end the cooldown, and the next video gives 3, so 22 + 3 = 25.
        Assert.Equal(25, Player.Fuel);
    }

    [Fact]
    public void TheVideoOnTheWinPopupDoublesTheLevelsCoinOnce()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "wait 1",
            "click UIManager/SelectLevelPage/Scroll/Content/Level1", "wait 1", "click UIManager/StartPage/ButtonPlay",
            "wait 1", "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart", "wait 3", "touch 0 -5");
        // Polls one second at a time, up to 120 times, until the win popup shows; a level that
        // runs too long fails the asserts below instead of hanging the test.
        for (int i = 0; i < 120 && !Commands.FindPath("UIManager/PopupPage/PopupWinGame").activeInHierarchy; i++)
            game.Wait(1);
        int coin = GameController.InGameCoin;
        Assert.True(coin > 0);
        // The level's coin is credited on winning, so gold is the starting 1000 plus InGameCoin
        // before any video.
        Assert.Equal(1000 + coin, Player.Gold);

        game.Run("click UIManager/PopupPage/PopupWinGame/ButtonVideo", "wait 3");
        // The video adds the same coin once more (with 40 coin, 1040 becomes 1080); a second click
        // leaves gold unchanged.
        Assert.Equal(1000 + 2 * coin, Player.Gold);
        game.Run("click UIManager/PopupPage/PopupWinGame/ButtonVideo", "wait 3");
        Assert.Equal(1000 + 2 * coin, Player.Gold);
    }

    [Fact]
    public void PlayRefusesALevelThatCostsMoreFuelThanThePlayerHasAndLeadsToTheFuelShop()
    {
        using var game = new TestGame();
        game.Wait(1);
        // Adds 1 minus the current fuel (-19 from 20), which leaves exactly 1, less than the level
        // costs.
        Player.AddFuel(1 - Player.Fuel);
        game.Run("click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/Scroll/Content/Level1",
            "click UIManager/StartPage/ButtonPlay");
        // The combat power announcement, the step before the level starts, never opens.
        Assert.False(Commands.FindPath("UIManager/StartPage/CombatPowerAnnoune").activeSelf);
        Assert.Contains("Not enough fuel", game.Run("show UIManager/PopupAnnounce"));
        game.Run("click UIManager/PopupAnnounce/GetRewardAnnounce/ShopButton", "wait 1");
        Assert.True(Commands.FindPath(Shop + "FuleShopGroup").activeInHierarchy);
        Assert.Equal(1, Player.Fuel);
    }

    [Fact]
    public void TheDailyRewardIsClaimedOnceADay()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonDaily", "wait 1");
        // The daily page builds 28 day items, and the first day's frame shows the selected sprite
        // as the day to claim.
        Assert.Equal(28, Commands.FindPath("UIManager/DailyRewardPage/Panel/Days").transform.childCount);
        Assert.Equal("frame_normal_select", Commands.FindPath("UIManager/DailyRewardPage/Panel/Days/DayItem/Frame").GetComponent<Image>().sprite.name);
        string shown = Logged(game, "click UIManager/DailyRewardPage/ButtonClaim", "wait 1");
        Assert.Contains("Coin x500 flies to the top bar", shown);
        // 1000 + 500 from the first day's reward.
        Assert.Equal(1500, Player.Gold);
        Assert.True(Commands.FindPath("UIManager/DailyRewardPage/Panel/Days/DayItem/Claimed").activeSelf);
        Assert.Equal(1, AchieveCount(TypeQuest.GetDailyReward));

        // The button itself refuses the second click, so gold stays at 1500.
        Assert.Contains("not interactable", game.Run("click UIManager/DailyRewardPage/ButtonClaim"));
        Assert.Equal(1500, Player.Gold);
    }

    [Fact]
    public void ANewDayAfterMidnightOffersTheNextDaysReward()
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Run("wait 1", "click UIManager/HomePage/ButtonDaily", "wait 1", "click UIManager/DailyRewardPage/ButtonClaim");
        }
        using (var sameDay = new TestGame(data))
        {
            // Reopening the same data on the same day still finds the reward claimed.
            sameDay.Run("wait 1", "click UIManager/HomePage/ButtonDaily", "wait 1");
            Assert.Contains("not interactable", sameDay.Run("click UIManager/DailyRewardPage/ButtonClaim"));
            // The claim was made yesterday: the date as the game keeps it (yyyyMMdd), saved by GameData.
            DateTime yesterday = DateTime.Today.AddDays(-1);
            // Year * 10000 + Month * 100 + Day packs the date as a yyyyMMdd number: four digits of
            // year, then two each of month and day.
            GameData.Instance.DailyRewardInfor.Days[0].Claimed = yesterday.Year * 10000 + yesterday.Month * 100 + yesterday.Day;
            // Saves the edited claim date so the next TestGame reads it from the data path.
            sameDay.Run("call GameData.SaveDailyReward");
        }

        using (var nextDay = new TestGame(data))
        {
            nextDay.Run("wait 1", "click UIManager/HomePage/ButtonDaily", "wait 1");
            // With the last claim on an earlier day, the page moves to the second day (index 1),
            // whose reward is 5 fuel.
            Assert.Equal(1, GameData.Instance.DailyRewardInfor.CurIndex);
            int fuel = Player.Fuel;
            string shown = Logged(nextDay, "click UIManager/DailyRewardPage/ButtonClaim", "wait 1");
            Assert.Contains("Fuel x5 flies to the top bar", shown);
            Assert.Equal(fuel + 5, Player.Fuel);
        }
    }

    [Fact]
    public void ALevelCostsItsFuelAndTheCountdownRestoresOne()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "wait 1",
            "click UIManager/SelectLevelPage/Scroll/Content/Level1", "wait 1", "click UIManager/StartPage/ButtonPlay",
            "wait 1", "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart", "wait 1");
        // The fuel cost of the first level, taken from the full tank when the level starts.
        int cost = LevelManager.Instance.Levels[0].FuelCost;
        Assert.True(cost > 0);
        Assert.Equal(PlayerInfo.MaximumFuel - cost, Player.Fuel);
        Assert.Equal((PlayerInfo.MaximumFuel - cost) + "/" + PlayerInfo.MaximumFuel,
            Commands.FindPath("UIManager/TopBar/TxtFuel").GetComponent<Text>().text);

        // One fuel comes back after 300 seconds: none at 298, one at 300.
        game.Run("wait 298");
        Assert.Equal(PlayerInfo.MaximumFuel - cost, Player.Fuel);
        game.Run("wait 2");
        Assert.Equal(PlayerInfo.MaximumFuel - cost + 1, Player.Fuel);
    }

    // Closed for a while: one fuel for the countdown's end and one for each whole period after it, up to the maximum.
    [Theory]
    [InlineData(10, 700, 13)]
    [InlineData(18, 3000, 20)]
    public void FuelComesBackForPeriodsPassedWhileClosedUpToTheMaximum(int left, int secondsPastEnd, int expected)
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Wait(1);
            // Adding left minus the maximum brings the full tank down to left; for left 10 that is
            // 10 - 20 = -10, leaving 10.
            Player.AddFuel(left - PlayerInfo.MaximumFuel);
        }
        // The countdown's end time as LocalCountDown saves it (ticks, under "CountDown" + its name).
        PlayerPrefs.SetString("CountDownCountDownFuel", DateTime.Now.AddSeconds(-secondsPastEnd).Ticks.ToString());

        using (var again = new TestGame(data))
        {
            again.Wait(1);
            // For 10 left and 700 s past the end: 1 for the end plus 2 whole 300 s periods gives
            // 13; for 18 left and 3000 s past: 18 + 1 + 10 = 29, capped at 20.
            Assert.Equal(expected, Player.Fuel);
            // The countdown keeps running only while fuel is below the maximum.
            Assert.Equal(expected < PlayerInfo.MaximumFuel, !CountDownController.Instance.CountDownFuel.Done);
        }
    }
}
