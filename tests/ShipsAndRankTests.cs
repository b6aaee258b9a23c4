/*
 * Drives the game through TestGame scripts to check the ship and drone chooser, the shop, the rank
 * popups and the USA quest, and calls GameData and USAQuestProgress directly to check the rules
 * behind them: rank brackets, the strongest ship and the USA unlock conditions. Do runs script
 * lines and fails the test if the script output contains "error". Item, Aircraft and Drone names
 * on screen are numbered from 1 while ship and drone lists start at 0. Private fields are read
 * through TestGame.Read with a dotted path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J11 choosing a ship or drone, J12 the ship and drone shop, J13 rank, J14 the USA special, and the rules
// they rest on (rank brackets, strongest ship, USA unlock conditions).
public class ShipsAndRankTests
{
    /// <summary>
    /// One popup serves both ships and drones; its title says which list it shows.
    /// </summary>
    const string Chooser = "UIManager/StartPage/PopupDroidOrShip";
    const string Usa = "UIManager/USAPage/USAQuestProgress";

    static string Text(string path) => Commands.FindPath(path).GetComponent<Text>().text;
    /// <summary>
    /// activeInHierarchy, so an element under a hidden parent counts as hidden.
    /// </summary>
    static bool Shown(string path) => Commands.FindPath(path).activeInHierarchy;

    static void Do(TestGame game, params string[] lines)
    {
        string output = game.Run(lines);
        // string.Contains is case-sensitive here, so the check matches only lowercase "error".
        Assert.DoesNotContain("error", output);
    }

    /// <summary>
    /// Home, level select, then Level1, which opens the start page.
    /// </summary>
    static void OpenStartPage(TestGame game) => Do(game, "click UIManager/HomePage/ButtonPlay", "wait 0.2",
        "click UIManager/SelectLevelPage/Scroll/Content/Level1", "wait 0.2");

    [Fact]
    public void J11_ALockedShipOrDroneIsRefusedAndAnUnlockedOneIsTaken()
    {
        using var game = new TestGame();
        game.Wait(1);
        OpenStartPage(game);
        Do(game, "click UIManager/StartPage/ButtonShip", "wait 0.1");
        Assert.Equal("SELECT SHIP", Text(Chooser + "/Title"));
        // Falcon, the first ship, is owned at level 0 of 5 and marked as selected.
        Assert.Equal("0/5", Text(Chooser + "/Content/Item1/TxtLevel"));
        Assert.True(Shown(Chooser + "/Content/Item1/BoundSelect"));
        Assert.True(Shown(Chooser + "/Content/Item2/Lock"));

        // Tapping the locked Phoenix leaves the chooser open and ship 0 chosen.
        Do(game, "click " + Chooser + "/Content/Item2");
        Assert.True(Shown(Chooser));
        Assert.Equal(0, PlayerController.CurPlayerIndex);
        Assert.Equal(0, GameData.Instance.PlayerInfo.IndexShip);

        Do(game, "click UIManager/StartPage/ButtonDrone", "click " + Chooser + "/Content/Item3");
        Assert.Equal("SELECT DRONE", Text(Chooser + "/Title"));
        Assert.True(Shown(Chooser));
        // A locked drone is refused too, so no drone, -1, stays chosen.
        Assert.Equal(-1, GameData.Instance.PlayerInfo.IndexDrone);
        // An unlocked drone is taken: the chooser closes and drone 0 is chosen.
        Do(game, "click " + Chooser + "/Content/Item1");
        Assert.False(Shown(Chooser));
        Assert.True(Shown("UIManager/StartPage/ButtonBack"));
        Assert.Equal(0, DroneController.CurDroneIndex);
        Assert.Equal(0, GameData.Instance.PlayerInfo.IndexDrone);
    }

    [Fact]
    public void J12_TheShopShowsTheTappedItemAndIsRefreshedAfterARestore()
    {
        using var game = new TestGame();
        game.Wait(1);
        Do(game, "click UIManager/HomePage/ButtonShop", "wait 0.1", "click UIManager/ShopPage/Aircrafts/Aircraft2");
        Assert.Equal("Phoenix", Text("UIManager/ShopPage/TxtName"));
        Assert.EndsWith("Base power: 1200", Text("UIManager/ShopPage/TxtDescription"));
        Assert.Equal("1200", Text("UIManager/ShopPage/TxtPower"));
        // The selection marker is moved under the tapped item.
        Assert.Equal("Aircraft2", UIManager.Instance.ShopPage.Selected.parent.name);
        // A ship the player does not hold shows an empty level label.
        Assert.Equal("", Text("UIManager/ShopPage/Aircrafts/Aircraft2/TextLevel"));

        Do(game, "click UIManager/ShopPage/Drones/Drone1");
        Assert.Equal("Spark", Text("UIManager/ShopPage/TxtName"));
        Assert.Equal("200", Text("UIManager/ShopPage/TxtPower"));

        // A restore with Phoenix at level 2 and Spark at level 3 (Spark's level 3 power is 350).
        var info = new PlayerServerInfo();
        GameData.Instance.BackupDataOnline(ref info);
        // Rebuilt as new ShipDataInfor objects carrying only each level, so the edits below change
        // these entries and not whatever objects the backup filled in.
        info.Ships = info.Ships.Select(s => new ShipDataInfor(s.Level)).ToList();
        info.Drones = info.Drones.Select(s => new ShipDataInfor(s.Level)).ToList();
        info.Ships[1].Level = 2;
        info.Drones[0].Level = 3;
        GameData.Instance.RestoreDataOnline(info);
        Assert.Equal("2/5", Text("UIManager/ShopPage/Aircrafts/Aircraft2/TextLevel"));
        Assert.Equal("3/5", Text("UIManager/ShopPage/Drones/Drone1/TextLevel"));
        // Spark is still the shown item, so the power label changes to its level 3 value.
        Assert.Equal("350", Text("UIManager/ShopPage/TxtPower"));
    }

    [Fact]
    public void J13_TheRankPopupShowsRankProgressBonusesAndTheStrongestShip()
    {
        using var game = new TestGame();
        game.Wait(1);
        GameData.Instance.PlayerInfo.AddLP(120);
        // One win and one loss make the 50 % win rate shown below.
        GameData.Instance.CurrentPlayer.FinishGame(true);
        GameData.Instance.CurrentPlayer.FinishGame(false);
        Do(game, "click UIManager/HomePage/ButtonRank", "wait 0.1");
        const string rank = "UIManager/RankPopup";
        Assert.Equal("Private", Text(rank + "/PlayerInfoRank/Rank"));
        // 120 LP lies between Private's 100 and Sergeant's 250.
        Assert.Equal("120 / 250", Text(rank + "/PlayerInfoRank/TextProgress"));
        // The bar fills by progress inside the bracket: (120 - 100) / (250 - 100) = 20 / 150.
        Assert.Equal(20f / 150f, (float)TestGame.Read("PlayerInfoRank._currentProgress.fillAmount"), 4);
        Assert.Equal("Purchase bonus 5 %", Text(rank + "/InfoRankUpdate/Current/purchase/Bonus"));
        Assert.Equal("Purchase bonus 10 %", Text(rank + "/InfoRankUpdate/Next/purchase/Bonus"));
        // Private has no spin bonus (dimmed); Sergeant, the next rank, has it.
        Assert.Equal(0.5f, Commands.FindPath(rank + "/InfoRankUpdate/Current/spin/Bonus").GetComponent<Text>().color.a);
        Assert.Equal(1f, Commands.FindPath(rank + "/InfoRankUpdate/Next/spin/Bonus").GetComponent<Text>().color.a);
        // Phoenix is locked, so Falcon at level 0, power 1000, is the strongest.
        Assert.Equal("Falcon", Text(rank + "/AircraftUpdateRank/AircraftName"));
        Assert.Equal("1000", Text(rank + "/AircraftUpdateRank/Power"));
        Assert.Equal("50 %", Text(rank + "/AircraftUpdateRank/Winrate"));

        // The list of ranks above the first, with the player's (Private, the first listed) marked.
        Do(game, "click " + rank + "/ButtonDescription", "wait 0.1");
        var content = Commands.FindPath("UIManager/RankDescriptionPopup/Content").transform;
        Assert.Equal(5, content.childCount);
        Assert.Equal("Private", Text("UIManager/RankDescriptionPopup/Content/RankDescription/RankName"));
        // Clones are addressed by name and index, so #4 is the fifth row.
        Assert.Equal("Commander", Text("UIManager/RankDescriptionPopup/Content/RankDescription(Clone)#4/RankName"));
        // The marker's parent is the first row, the player's rank.
        Assert.Same(content.GetChild(0), ((Transform)TestGame.Read("RankDescriptionPopup._bound")).parent);
    }

    [Fact]
    public void J14_TheUSAQuestUnlocksItsShipWhichThenFliesInTheNextGame()
    {
        using var game = new TestGame();
        game.Wait(1);
        // The offer's end (5 July 2018) is past: the countdown ends at once; a running one shows its time.
        Assert.Equal("", Text("UIManager/HomePage/ButtonUSA/CountDownUSA"));
        var countDown = Object.FindObjectOfType<CountDownUSDependence>();
        // A 90-second count shows as minutes and seconds, 01:30.
        countDown.Local.MaxTime = 90;
        countDown.Local.StartCountDown(true);
        game.Wait(0.1f);
        Assert.Equal("01:30", countDown.TxtShow.text);

        Do(game, "click UIManager/HomePage/ButtonUSA", "wait 0.1");
        Assert.Equal("0/6", Text(Usa + "/TxtProgress"));
        Assert.Equal("USA pack", Text("UIManager/USAPage/USASpecialPackage/Item1/TxtContent"));
        Assert.Equal("$ 4.99", Text("UIManager/USAPage/USASpecialPackage/Item2/TxtPrice"));
        // At the start neither route meets its condition, so ship 4 stays locked at -1 and no
        // announce shows.
        Do(game, "click " + Usa + "/ButtonGetByLevel", "click " + Usa + "/ButtonGetByDrone");
        Assert.Equal(-1, GameData.Instance.CurrentPlayer.Ships[4].Level);
        Assert.False(Shown("UIManager/PopupAnnounce/GetRewardAnnounce"));

        // Unlocking every map meets the level route, and its button unlocks ship 4 at level 0.
        Do(game, "call TestMenu.ButtonUnlockAllMap", "click UIManager/USAPage/ButtonClose", "click UIManager/HomePage/ButtonUSA",
            "wait 0.1", "click " + Usa + "/ButtonGetByLevel");
        Assert.Equal(0, GameData.Instance.CurrentPlayer.Ships[4].Level);
        Assert.Equal("Congratulation, you can play special ship now", Text("UIManager/PopupAnnounce/GetRewardAnnounce/TextInformation"));

        Do(game, "click UIManager/PopupAnnounce/GetRewardAnnounce/BackButton", "click UIManager/USAPage/ButtonClose");
        OpenStartPage(game);
        // Item5 is ship index 4.
        Do(game, "click UIManager/StartPage/ButtonShip", "wait 0.1", "click " + Chooser + "/Content/Item5");
        Assert.Equal(4, GameData.Instance.PlayerInfo.IndexShip);
        Do(game, "click UIManager/StartPage/ButtonPlay", "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart", "wait 2");
        // The ship flown in the game is the USA ship, Ship5.
        Assert.Equal("Ship5", Commands.Format(TestGame.Read("PlayerController.CurPlayer.name")));
    }

    [Fact]
    public void TheShipShopShowsWhatThePlayerHoldsEachTimeItIsShown()
    {
        using var game = new TestGame();
        game.Wait(1);
        Do(game, "click UIManager/HomePage/ButtonShop", "wait 0.1", "click UIManager/ShopPage/ButtonBack");
        // Shown once while the USA ship is locked, its label is empty.
        Assert.Equal("", Text("UIManager/ShopPage/Aircrafts/Aircraft5/TextLevel"));
        Do(game, "call TestMenu.ButtonUnlockAllMap", "click UIManager/HomePage/ButtonUSA", "wait 0.1",
            "click " + Usa + "/ButtonGetByLevel", "click UIManager/PopupAnnounce/GetRewardAnnounce/BackButton",
            "click UIManager/USAPage/ButtonClose", "click UIManager/HomePage/ButtonShop", "wait 0.1");
        // Shown again after the unlock, it reads 0 out of the ship's upgrade level count, so the
        // label is rebuilt each time the shop is shown.
        Assert.Equal("0/" + GameData.Instance.ShipsUpgradeData.Ships[4].Levels.Count, Text("UIManager/ShopPage/Aircrafts/Aircraft5/TextLevel"));
    }

    [Fact]
    public void RankBracketsHoldAtAndPastTheLastThreshold()
    {
        using var game = new TestGame();
        game.Wait(0.1f);
        var data = GameData.Instance;
        // Thresholds: 0, 100, 250, 500, 1000, 2000 (Commander, the last).
        foreach (var (lp, index, next) in new[] { (99, 0, "Private"), (100, 1, "Sergeant"), (1999, 4, "Commander"), (2000, 5, null), (5000, 5, null) })
        {
            // Adds the difference to reach exactly lp; the values rise, so the difference is never
            // negative here.
            data.PlayerInfo.AddLP(lp - data.PlayerInfo.CurrentLp);
            Assert.Equal(index, data.GetRankIndex());
            // Below 100 the next rank is Private; from 2000 on there is none, so ?. gives null.
            Assert.Equal(next, data.GetNextRank()?.Name);
        }
        // At the top the popup shows a full bar and no next rank.
        Do(game, "click UIManager/HomePage/ButtonRank", "wait 0.1");
        Assert.Equal("Commander", Text("UIManager/RankPopup/PlayerInfoRank/Rank"));
        // At the top there is no next bracket, so the progress text is empty.
        Assert.Equal("", Text("UIManager/RankPopup/PlayerInfoRank/TextProgress"));
        // Percentages print as the game's runtime prints a float (7 significant digits).
        Assert.Equal("Purchase bonus 30 %", Text("UIManager/RankPopup/InfoRankUpdate/Current/purchase/Bonus"));
        Assert.Equal("Discount 15 %", Text("UIManager/RankPopup/InfoRankUpdate/Current/discount/Bonus"));
        Do(game, "click UIManager/RankPopup/ButtonDescription", "wait 0.1");
        Assert.StartsWith("- Purchase bonus 30 %\n- Discount 15 %",
            Text("UIManager/RankDescriptionPopup/Content/RankDescription(Clone)#4/Description"));
        // The bar is read after the description popup opens and is full.
        Assert.Equal(1f, (float)TestGame.Read("PlayerInfoRank._currentProgress.fillAmount"));
    }

    [Fact]
    public void TheStrongestShipIsTheLaterOneOnEqualPowerAndNeverALockedOne()
    {
        using var game = new TestGame();
        game.Wait(0.1f);
        var ships = GameData.Instance.CurrentPlayer.Ships;
        // Falcon: 1000, levels 1100 1200 1300...; Phoenix: 1200, levels 1300 1400...; Liberty (locked): 1800.
        foreach (var (falcon, phoenix, strongest) in new[] { (2, 0, "Phoenix"), (3, 1, "Phoenix"), (3, 0, "Falcon"), (2, -1, "Falcon") })
        {
            ships[0].Level = falcon;
            ships[1].Level = phoenix;
            // Liberty at 1800 is never picked while locked.
            Assert.Equal(strongest, GameData.Instance.GetStrongestAircraft().Name);
        }
    }

    [Fact]
    public void TheUSAShipUnlocksOnlyAtItsLevelOrWithBothItsDrones()
    {
        using var game = new TestGame();
        game.Wait(0.1f);
        var player = GameData.Instance.CurrentPlayer;
        var quest = (USAQuestProgress)Commands.FindComponent(typeof(USAQuestProgress));
        // Level 5 is not enough for the level route, and one of the two drones is not enough for
        // the buy route.
        GameData.Instance.PlayerInfo.CurrentLevel = 5;
        player.Drones[3].Level = 0;
        quest.ButtonGetItemByPassLevel();
        quest.ButtonGetItemByBuyItem();
        Assert.Equal(-1, player.Ships[4].Level);

        player.Drones[4].Level = 0;
        quest.ButtonGetItemByBuyItem();
        // With drones 3 and 4 both held, the buy route unlocks ship 4 at level 0.
        Assert.Equal(0, player.Ships[4].Level);

        // Once unlocked (and upgraded), the level route no longer unlocks it again.
        player.Ships[4].Level = 2;
        player.Drones[3].Level = -1;
        GameData.Instance.PlayerInfo.CurrentLevel = 6;
        // Closes the announce from the unlock above, so the check below sees only a new one.
        Do(game, "click UIManager/PopupAnnounce/GetRewardAnnounce/BackButton");
        quest.ButtonGetItemByPassLevel();
        // Level 6 would meet the level route, but the upgraded ship keeps level 2 and no announce
        // shows.
        Assert.Equal(2, player.Ships[4].Level);
        Assert.False(Shown("UIManager/PopupAnnounce/GetRewardAnnounce"));

        player.Ships[4].Level = -1;
        quest.ButtonGetItemByPassLevel();
        // Locked again, the ship is unlocked by the level route at level 0.
        Assert.Equal(0, player.Ships[4].Level);
    }
}
