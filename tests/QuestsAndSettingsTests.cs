/*
 * Drives a headless game by script through TestGame (waits, clicks and keys on hierarchy paths,
 * touches, pause and resume, direct calls), then checks the QuestController, GameData and
 * SoundController singletons and the text of UI elements. Several tests keep a game's DataPath,
 * dispose that game and open a second TestGame on the same path, so what they check there is only
 * what was written to disk. Log swaps Console.Out for as long as it lives so tests can count
 * Debug.Log lines. Two tests reach private state: SecondsPass rewrites GameData's private clock
 * mark by reflection, and the notification test changes the TZ variable and restores it in a
 * finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Sydelio.Notification;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Missions and achievements (J19), then the settings and services: sound (J20), the settings popup (J21),
// online backup (J22), ads on resume (J23), the come-back notification (J24), Escape (J25), the test menu (J26).
public class QuestsAndSettingsTests
{
    /// <summary>
    /// Children are numbered from 1 while the progress lists start at 0, so Mission2 is
    /// MissionProgress[1] and Mission3 is MissionProgress[2].
    /// </summary>
    const string Missions = "UIManager/AchievementPage/MissionScroll/Content/";
    const string Achievements = "UIManager/AchievementPage/AchievementScroll/Content/";

    // Debug.Log lines (standard output), read by a test.
    sealed class Log : IDisposable
    {
        readonly StringWriter _lines = new StringWriter();
        /// <summary>
        /// Captured before SetOut in the constructor, so Dispose puts back whichever writer was
        /// active when this Log was made.
        /// </summary>
        readonly TextWriter _old = Console.Out;
        /// <summary>
        /// The new writer is built from both the buffer and the earlier writer, and Text reads only
        /// the buffer.
        /// </summary>
        public Log() => Console.SetOut(new TestGame.Tee(_lines, _old));
        public string Text => _lines.ToString();
        /// <summary>
        /// Counts lines, not occurrences: a line holding part twice adds one, and the split on '\n'
        /// leaves any '\r' at the line's end.
        /// </summary>
        public int Count(string part) => Text.Split('\n').Count(l => l.Contains(part));
        public void Dispose() => Console.SetOut(_old);
    }

    /// <summary>
    /// Expects the object at path to carry a UnityEngine.UI.Text component.
    /// </summary>
    static string TextOf(string path) => Commands.FindPath(path).GetComponent<Text>().text;

    /// <summary>
    /// Read again on each use, so after a second TestGame starts it names that game's player.
    /// </summary>
    static PlayerInfo Player => GameData.Instance.PlayerInfo;

    static void PlayLevel1(TestGame game)
    {
        // Home, level select, Level1, start page and the combat power notice, then 3 seconds of
        // play and a touch at 0, -5.
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/Scroll/Content/Level1",
            "click UIManager/StartPage/ButtonPlay", "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart", "wait 3",
            "touch 0 -5");
    }

    [Fact]
    public void KillsInALevelRaiseTheKillMissionAndAchievementWhichPayOnceAndAreKeptOnDisk()
    {
        // Kept outside the using block so the second game can open the same save data.
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            PlayLevel1(game);
            // Waits one second at a time for up to 120 seconds and stops as soon as the win popup
            // is active.
            for (int i = 0; i < 120 && !Commands.FindPath("UIManager/PopupPage/PopupWinGame").activeInHierarchy; i++) game.Wait(1);
            game.Run("click UIManager/PopupPage/PopupWinGame/ButtonMap", "wait 1", "click UIManager/SelectLevelPage/ButtonBack",
                "click UIManager/HomePage/ButtonAchievement", "wait 1");
            // Mission 1 counts toward 20 and achievement 1's first level toward 10, so at least 10
            // kills make only the achievement claimable.
            int kills = QuestController.Instance.MissionProgress[0].Current;
            Assert.True(kills >= 10, "kills counted: " + kills);
            Assert.Equal(kills + " / 20", TextOf(Missions + "Mission1/ProgressNumber"));
            Assert.Equal(kills + " / 10", TextOf(Achievements + "Achievement1/ProgressNumber"));

            int gold = Player.Gold;
            // Clicked twice: the first claim pays 500 and raises the target from 10 to 100; the
            // second finds kills below 100 and pays nothing.
            game.Run("click " + Achievements + "Achievement1/Claim", "click " + Achievements + "Achievement1/Claim");
            Assert.Equal(gold + 500, Player.Gold);
            Assert.Equal(kills + " / 100", TextOf(Achievements + "Achievement1/ProgressNumber"));

            // Player Die (mission 3) is unfinished: its claim pays nothing and leaves it open.
            game.Run("click " + Missions + "Mission3/Claim");
            Assert.Equal(gold + 500, Player.Gold);
            Assert.False(QuestController.Instance.MissionProgress[2].WasGet);
        }
        // Same data path, so only progress and levels that were saved to disk are seen here.
        using (var again = new TestGame(data))
        {
            again.Run("wait 1", "click UIManager/HomePage/ButtonAchievement", "wait 0.1");
            Assert.Equal(1, QuestController.Instance.AchieveProgress[0].Level);
            Assert.True(QuestController.Instance.MissionProgress[0].Current >= 10);
            // After one claimed level the name shows the next target, 100.
            Assert.StartsWith("Enemy 100 times", TextOf(Achievements + "Achievement1/NameAchieve"));
        }
    }

    [Fact]
    public void CountsMadeOutsideAGameAreKeptWhenThePlayerLeaves()
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            game.Run("wait 1", "click UIManager/HomePage/ButtonDaily", "wait 1", "click UIManager/DailyRewardPage/ButtonClaim");
            // Quit is called before the game is disposed; the count made on the daily reward page
            // must then be read back from disk.
            game.Commands.Quit();
        }
        using (var again = new TestGame(data))
        {
            // Found by type rather than by index, and one claim on the daily page gives
            // CurrentNumber 1.
            Assert.Equal(1, QuestController.Instance.AchieveProgress.Find(a => a.Type == TypeQuest.GetDailyReward).CurrentNumber);
        }
    }

    [Fact]
    public void EachTypeCountsOnlyItsOwnQuestsAndAClaimedMissionPaysOnceAndStopsCounting()
    {
        using var game = new TestGame();
        game.Wait(1);
        var quests = QuestController.Instance;
        // One BossEnemy event must raise only quests of that type, in both lists.
        quests.Progress(TypeQuest.BossEnemy);
        for (int i = 0; i < quests.MissionProgress.Count; i++)
        {
            // Both lists are read with the same index i, so this loop expects the achievement list
            // to be at least as long as the mission list.
            int expected = quests.MissionProgress[i].Type == TypeQuest.BossEnemy ? 1 : 0;
            Assert.Equal(expected, quests.MissionProgress[i].Current);
            Assert.Equal(expected, quests.AchieveProgress[i].CurrentNumber);
        }

        int gem = Player.Gem;
        // Mission2 is the boss mission; claiming it pays 5 gems and hides its claim button.
        game.Run("click UIManager/HomePage/ButtonAchievement", "wait 0.1", "click " + Missions + "Mission2/Claim");
        Assert.Equal(gem + 5, Player.Gem);
        Assert.False(Commands.FindPath(Missions + "Mission2/Claim").activeSelf);
        // Claiming the same mission again directly pays nothing more.
        quests.GetRewardMission(1, Vector3.zero);
        // After the claim the mission stays at 1 while the boss achievement keeps counting, from 1
        // to 2.
        quests.Progress(TypeQuest.BossEnemy);
        Assert.Equal(gem + 5, Player.Gem);
        Assert.Equal(1, quests.MissionProgress[1].Current);
        Assert.Equal(2, quests.AchieveProgress[1].CurrentNumber);
    }

    [Fact]
    public void AnAchievementPaysEachLevelInTurnAndStopsAtItsLast()
    {
        using var game = new TestGame();
        game.Wait(1);
        var quests = QuestController.Instance;
        // 500 kills reach the last level of the kill achievement.
        for (int i = 0; i < 500; i++) quests.Progress(TypeQuest.Enemy);
        // Spends 5 fuel first, and the claims are then expected to add back exactly 5.
        Player.UseFuel(5);
        int gold = Player.Gold, gem = Player.Gem, fuel = Player.Fuel;
        game.Run("click UIManager/HomePage/ButtonAchievement", "wait 0.1");
        // Four clicks on a three-level achievement: the three levels together pay 500 gold, 10
        // gems and 5 fuel, and the fourth pays nothing.
        for (int i = 0; i < 4; i++) game.Run("click " + Achievements + "Achievement1/Claim");
        Assert.Equal((gold + 500, gem + 10, fuel + 5), (Player.Gold, Player.Gem, Player.Fuel));
        Assert.Equal(3, quests.AchieveProgress[0].Level);
        Assert.False(Commands.FindPath(Achievements + "Achievement1/Claim").activeSelf);
        quests.Progress(TypeQuest.Enemy);
        // 500 kills plus one more still reads 500, so counting stops at the last level.
        Assert.Equal(500, quests.AchieveProgress[0].CurrentNumber);
        quests.GetRewardAchieve(TypeQuest.Enemy, Vector3.zero);
        Assert.Equal(gold + 500, Player.Gold);
    }

    [Fact]
    public void SoundAndMusicSwitchesDecideWhatPlaysAndAreKept()
    {
        string data;
        using (var log = new Log())
        using (var game = new TestGame())
        {
            data = game.DataPath;
            // Sound and music are both switched off before the click sound and the background
            // track are asked to play.
            game.Run("wait 1", "click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/ButtonSound",
                "click UIManager/SettingPopup/ButtonMusic", "call SoundController.RunClickSound");
            // The log line is expected to carry the clip's name, which is why a named clip is made
            // here.
            SoundController.PlayBackgroundSound(new AudioClip { name = "menu_music" }, true);
            // With both switches off neither the click nor the track reaches the log.
            Assert.Equal(0, log.Count("play "));
        }
        using (var log = new Log())
        using (var again = new TestGame(data))
        {
            again.Run("wait 1", "call SoundController.RunClickSound");
            // The second game reads both switches back as off from the first game's data.
            Assert.False(SoundController.Instance.OnSound);
            Assert.False(SoundController.Instance.OnMusic);
            again.Run("click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/ButtonSound",
                "call SoundController.RunClickSound");
            SoundController.PlayBackgroundSound(new AudioClip { name = "menu_music" }, true);
            // Sound on again: the click plays once, but the track asked for while music is off
            // stays silent.
            Assert.Equal(1, log.Count("play click"));
            Assert.Equal(0, log.Count("play menu_music"));
            again.Run("click UIManager/SettingPopup/ButtonMusic");
            // Turning music on plays the track that was asked for while it was off.
            Assert.Equal(1, log.Count("play menu_music"));
        }
    }

    [Fact]
    public void SettingsPopupRemoveAdsStaysUnpaidRestoreFindsNothingRateOpensTheStoreAndCloseHides()
    {
        using var log = new Log();
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/ButtonRemoveAds",
            "click UIManager/SettingPopup/ButtonRestore", "click UIManager/SettingPopup/ButtonRate",
            "call GameData.set_IsRemoveAds true");
        // After the unpaid purchase flow the remove-ads flag is still false.
        Assert.False(GameData.IsRemoveAds);
        Assert.Contains("unpaid", log.Text);
        Assert.Contains("restored 0 purchases", log.Text);
        // Rate is seen only as the OpenURL log line for the store page.
        Assert.Contains("OpenURL market://details?id=", log.Text);
        game.Run("click UIManager/SettingPopup/ButtonClose");
        Assert.False(Commands.FindPath("UIManager/SettingPopup").activeSelf);
    }

    [Fact]
    public void RestoreBringsBackEveryBackedUpFieldAndRefreshesTheShop()
    {
        using var game = new TestGame();
        // The shop page is opened first so its level labels exist before the restore is expected
        // to refresh them.
        game.Run("wait 1", "click UIManager/HomePage/ButtonShop", "click UIManager/HomePage/ButtonSetting");
        var ships = GameData.Instance.CurrentPlayer;
        Player.AddGold(234); Player.AddGem(12); Player.AddItem(3, 2); Player.AddLP(120);
        Player.IndexShip = 1; Player.IndexDrone = 2; Player.CurrentLevel = 4; Player.HighestScore = new() { 50, 60 };
        // An Endless game with a score of 700 is finished so the saved data holds a score as well.
        LevelManager.PlayMode = ModePlay.Endless; GameController.InGameScore = 700; Player.FinishLevel();
        ships.Ships[1].Level = 2; ships.Drones[2].Level = 1; ships.FinishGame(true);
        // The backup fills a fresh PlayerServerInfo and the whole of its ToString is compared, so
        // a field left out of either backup or restore makes the two strings differ.
        string Snapshot()
        {
            var info = new PlayerServerInfo();
            GameData.Instance.BackupDataOnline(ref info);
            return info.ToString();
        }
        string saved = Snapshot();
        game.Run("click UIManager/SettingPopup/ButtonBackup");

        // Every field set above is changed again, and the NotEqual check below confirms the
        // restore has something to undo.
        Player.UseGold(100); Player.UseGem(5); Player.UseItem(3); Player.AddLP(30);
        Player.IndexShip = 0; Player.IndexDrone = -1; Player.CurrentLevel = 1; Player.HighestScore[0] = 99;
        GameController.InGameScore = 900; Player.FinishLevel();
        ships.Ships[1].Level = 3; ships.Drones[2].Level = 4; ships.FinishGame(false);
        Assert.NotEqual(saved, Snapshot());
        // Aircraft2 is ship index 1, whose level changed from 2 to 3 since the backup.
        string shopLevel = TextOf("UIManager/ShopPage/Aircrafts/Aircraft2/TextLevel");

        game.Run("click UIManager/SettingPopup/ButtonRestoreData");
        Assert.Equal(saved, Snapshot());
        // The shop label for Aircraft2 must differ from its text before the restore, so the shop
        // was redrawn and not only the data.
        Assert.NotEqual(shopLevel, TextOf("UIManager/ShopPage/Aircrafts/Aircraft2/TextLevel"));
        // The restore must not leave the loading page showing.
        Assert.False(LoadingPage.Instance.View.activeSelf);
        // Loading the saved data again must give the same snapshot, so the restore was also
        // written to disk.
        game.Run("call GameData.CurrentLoad");
        Assert.Equal(saved, Snapshot());
    }

    [Fact]
    public void ARestoreWithNothingBackedUpIsAnErrorLineAndTheGameGoesOn()
    {
        // No test runner's context, as in the start program: the engine's main-thread context takes the error.
        SynchronizationContext.SetSynchronizationContext(null);
        using var game = new TestGame();
        // A fresh game has no backup, so the restore ends in exactly one error.
        game.Run("wait 1", "click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/ButtonRestoreData", "wait 0.1");
        Assert.Equal(1, game.Errors);
        game.Errors = 0;
        game.Run("click UIManager/SettingPopup/ButtonClose", "wait 1");
        // After the failed restore the player's gold reads 1000.
        Assert.Equal(1000, Player.Gold);
    }

    /// <summary>
    /// Counts full-screen ad lines in the log.
    /// </summary>
    static int FullScreenAds(Log log) => log.Count("[GoogleMobileAds] interstitial");

    /// <summary>
    /// The half second after resume lets the resume handling show its ad.
    /// </summary>
    static void PauseAndResume(TestGame game) => game.Run("pause", "resume", "wait 0.5");

    // GameData times its ads by the clock; the test moves its mark back instead of waiting.
    static void SecondsPass(int seconds)
    {
        // The private field must exist on the GameData instance and hold a DateTime, or the cast
        // below throws.
        var timer = typeof(GameData).GetField("_timer", BindingFlags.NonPublic | BindingFlags.Instance);
        // Moving the mark back by n seconds looks to GameData as if n more seconds have passed
        // since it was set.
        timer.SetValue(GameData.Instance, (DateTime)timer.GetValue(GameData.Instance) - TimeSpan.FromSeconds(seconds));
    }

    [Fact]
    public void AResumeAfterTheStartShowsAnAdAndReloadsThenAdsWait50SecondsSkipAVideoAndStopWhenRemoved()
    {
        using var log = new Log();
        using var game = new TestGame();
        game.Wait(1);
        Assert.Equal(0, FullScreenAds(log));
        Player.CurrentLevel = 3;
        PauseAndResume(game);
        Assert.Equal(1, FullScreenAds(log));
        // The first resume reloads the saved data, so the unsaved CurrentLevel of 3 goes back to
        // 0.
        Assert.Equal(0, Player.CurrentLevel);
        SecondsPass(45);
        // 45 seconds are fewer than 50, so no ad.
        PauseAndResume(game);
        Assert.Equal(1, FullScreenAds(log));
        SecondsPass(10);
        // 45 plus 10 makes 55 seconds, past 50, so the second ad shows.
        PauseAndResume(game);
        Assert.Equal(2, FullScreenAds(log));

        SecondsPass(60);
        // DontLoadAds skips only the next due ad: the resume after it shows none, and the one
        // after shows an ad with no further time passed.
        GameData.Instance.DontLoadAds();
        PauseAndResume(game);
        Assert.Equal(2, FullScreenAds(log));
        PauseAndResume(game);
        Assert.Equal(3, FullScreenAds(log));

        SecondsPass(60);
        // Once ads are removed no ad shows even after 60 seconds.
        GameData.IsRemoveAds = true;
        PauseAndResume(game);
        Assert.Equal(3, FullScreenAds(log));
    }

    // The local clock is set by the time zone: hour is the local hour at the pause.
    [Theory]
    [InlineData(3, 8, 0)]
    [InlineData(14, 20, 0)]
    [InlineData(22, 8, 1)]
    public void APauseSchedulesTheComeBackNotificationForTheNext8Or20OClock(int hour, int fireHour, int days)
    {
        string oldZone = Environment.GetEnvironmentVariable("TZ");
        // Finds the zone offset that makes the local hour equal hour, first in 0 to 23, then moved
        // to -9 to 14; for hour 22 at 05 UTC it gives 17, then -7.
        int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
        if (offset > 14) offset -= 24;
        // Etc zone names have the opposite sign, so offset 7 becomes Etc/GMT-7, seven hours ahead
        // of UTC.
        Environment.SetEnvironmentVariable("TZ", offset == 0 ? "Etc/GMT" : "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
        // Cleared so DateTime.Now uses the new TZ at once.
        TimeZoneInfo.ClearCachedData();
        try
        {
            using (var log = new Log())
            using (var game = new TestGame())
            {
                game.Wait(1);
                Assert.Equal(hour, DateTime.Now.Hour);
                game.Run("pause");
                // Pausing schedules exactly one notification.
                var entry = Assert.Single(Notification.Scheduled);
                var notifications = UnityEngine.Object.FindObjectOfType<NotificationController>();
                // Hour 3 gives today at 8, hour 14 today at 20, and hour 22 tomorrow at 8.
                DateTime due = DateTime.Today.AddDays(days).AddHours(fireHour);
                // The game rounds the seconds of the day up, so it may come up to a second early.
                Assert.InRange((due - entry.FireTime).TotalSeconds, 0, 1.01);
                // Its log line ends in one of the game's titles and one of its messages.
                string prefix = "[notification] #" + entry.Id + " at " + entry.FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": ";
                // Exactly one log line carries this id and fire time; its '\r' is trimmed and the
                // remainder is the notification text.
                string text = Assert.Single(log.Text.Split('\n'), l => l.StartsWith(prefix)).TrimEnd('\r').Substring(prefix.Length);
                // Every title paired with every message, joined by " - ", is an accepted text.
                Assert.Contains(text, notifications.Title.SelectMany(t => notifications.Message.Select(m => t + " - " + m)));
            }
            // The game started again (as after a resume) takes the waiting notification back.
            using (var again = new TestGame())
            {
                again.Wait(0.1f);
                // Starting again leaves nothing scheduled.
                Assert.Empty(Notification.Scheduled);
            }
        }
        finally
        {
            // Runs even when an assertion fails; a null old value removes TZ again.
            Environment.SetEnvironmentVariable("TZ", oldZone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void EscapeClosesTheOpenPageAndInPlayPausesThenResumes()
    {
        using var game = new TestGame();
        // In the menus Escape only closes the settings popup.
        game.Run("wait 1", "click UIManager/HomePage/ButtonSetting", "key Escape");
        Assert.False(Commands.FindPath("UIManager/SettingPopup").activeSelf);
        PlayLevel1(game);
        game.Run("wait 1", "key Escape");
        Assert.True(Commands.FindPath("UIManager/PopupPage/PopupPause").activeInHierarchy);
        // Escape during play shows the pause popup and stops time.
        Assert.Equal(0, Time.timeScale);
        game.Run("key Escape");
        // A second Escape hides the popup page, returns to the game page and restarts time.
        Assert.False(Commands.FindPath("UIManager/PopupPage").activeSelf);
        Assert.True(Commands.FindPath("UIManager/GamePage").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TestMenuKeysAndButtonsWorkAndItsCodePopupAcceptsNoCode()
    {
        using var game = new TestGame();
        PlayLevel1(game);
        // Two Equals keys and one Minus key leave PlayerBulletLevel at 2.
        game.Run("wait 4", "key Equals", "key Equals", "key Minus");
        Assert.Equal(2, PlayerController.Instance.PlayerBulletLevel);
        game.Run("key RightBracket", "wait 5");
        // RightBracket jumps to the next of five rounds and LeftBracket goes back one.
        Assert.Equal("ROUND 2/5", TextOf("UIManager/GamePage/WaveView/TxtWave"));
        game.Run("key LeftBracket", "wait 5");
        Assert.Equal("ROUND 1/5", TextOf("UIManager/GamePage/WaveView/TxtWave"));

        game.Run("call TestMenu.ButtonUnlockAllMap", "call TestMenu.ButtonChangeModeClick", "call TestMenu.TestUSA",
            "call TestMenu.ButtonFpsClick");
        // Unlocking every map sets the current level to the game's level count.
        Assert.Equal(GameConfig.Instance.NumLevelOfGame, Player.CurrentLevel);
        // The label must match the move mode after the toggle: 0 reads "Center", anything else
        // "Offset".
        Assert.Equal(GameConfig.MoveMode == 0 ? "Center" : "Offset", TextOf("UIManager/TestMenu/TestGroup/TxtControlMode"));
        Assert.Equal("USA", GameData.Region);
        Assert.True(Commands.FindPath("UIManager/GamePage/FpsView").activeSelf);

        // A long press, called with null pointer data and held for a second, opens the code popup.
        game.Run("call LongTouchShowTest.OnPointerDown null", "wait 1");
        Assert.True(Commands.FindPath("UIManager/TestMenu/PopupCodeTest").activeSelf);
        // Even with TestMenu.Code typed in, OK and the show button leave IsDebug false and the
        // test group hidden.
        Commands.FindPath("UIManager/TestMenu/PopupCodeTest/InputField").GetComponent<InputField>().text = TestMenu.Code;
        game.Run("click UIManager/TestMenu/PopupCodeTest/ButtonOk", "click UIManager/TestMenu/ButtonShowTest");
        Assert.False(UnityEngine.Object.FindObjectOfType<TestMenu>().IsDebug);
        Assert.False(Commands.FindPath("UIManager/TestMenu/TestGroup").activeSelf);

        // A reloaded scene's move mode buttons replace the old ones' handlers.
        for (int i = 0; i < 2; i++)
            game.Run("call TestMenu.ButtonReloadSceneClick", "wait 1", "click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/ButtonClose");
        // After two reloads the event still has exactly two handlers, so the count does not grow
        // with each reload.
        Assert.Equal(2, GameEvent.OnMoveModeChanged.GetInvocationList().Length);
    }
}
