/*
 * Drives the whole game through a TestGame harness with scripted commands (clicks on hierarchy
 * paths, touch, drag and release at world points, waits, calls to named methods, app pause and
 * resume). It then checks UI text, singleton state and saved player data for endless and boss
 * modes, pausing, bombs, ship and drone movement, and start items. The static helpers walk from
 * the home page to level 1, endless or boss 1, and then share Play for the start page. Each test
 * owns its own TestGame in a using block. The drone test reopens a second TestGame on the first
 * one's data path to see what was saved. Private members are reached by reflection, and the static
 * move-mode setting is put back when its theory ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5: endless and boss modes, pause, bomb, moving the ship and drones, start items.
public class PlayModesTests
{
    /// <summary>
    /// Reads the label of the UI object at a hierarchy path; the popup, counter and item checks
    /// compare against this string.
    /// </summary>
    static string Text(string path) => Commands.FindPath(path).GetComponent<Text>().text;

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden; the drone
    /// checks use activeSelf instead.
    /// </summary>
    static bool Active(string path) => Commands.FindPath(path).activeInHierarchy;

    // From the start page: the power popup's start, the ship flying in, the first touch that starts the waves.
    static void Play(TestGame game)
    {
        game.Run("click UIManager/StartPage/ButtonPlay", "wait 1", "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart",
            "wait 6", "touch 0 -4", "release");
    }

    static void PlayLevel1(TestGame game)
    {
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/Scroll/Content/Level1");
        Play(game);
    }

    /// <summary>
    /// Unlike PlayLevel1 and PlayBoss1 this adds no opening wait, so its callers wait one second
    /// themselves before calling it.
    /// </summary>
    static void PlayEndless(TestGame game)
    {
        game.Run("click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/ButtonEndless");
        Play(game);
    }

    static void PlayBoss1(TestGame game)
    {
        game.Run("wait 1", "click UIManager/HomePage/ButtonBoss", "click UIManager/SelectLevelBossPage/Boss1");
        Play(game);
    }

    /// <summary>
    /// Works through the home page's settings popup, so it must run before a Play helper leaves the
    /// home page.
    /// </summary>
    static void SetMoveMode(TestGame game, string button)
    {
        game.Run("click UIManager/HomePage/ButtonSetting", "click UIManager/SettingPopup/" + button, "click UIManager/SettingPopup/ButtonClose");
    }

    /// <summary>
    /// Sets the player singleton's private flag by reflection, so the player survives while waves
    /// are skipped; Undead(false) turns it off again so HitPlayer can end the run.
    /// </summary>
    static void Undead(bool on = true) => typeof(PlayerController).GetField("_isUnDead", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PlayerController.Instance, on);

    /// <summary>
    /// Compares by distance under 0.01 rather than exact equality, because the positions come from
    /// float movement.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);

    // Clears endless waves with the test menu's next-wave button, as soon as each wave has enemies.
    static void ClearEndlessWaves(TestGame game, int waves, System.Action eachFrame = null)
    {
        // Stops once the target wave is reached or after 1800 frames per wave (3600 for two
        // waves); the assert below tells apart reaching the target from hitting the cap.
        for (int frame = 0; LevelManager.Instance.CurrentEndless < waves && frame < 60 * 30 * waves; frame++)
        {
            // Runs before the skip so a callback can still see the current wave's enemies before
            // they are cleared.
            eachFrame?.Invoke();
            // Skips only after the wave has spawned enemies, so each skip moves exactly one filled
            // wave on.
            if (LevelManager.Instance.InGameEnemies.Count > 0) game.Run("call TestMenu.ButtonNextWaveClick");
            game.Wait(Commands.FrameTime);
        }
        Assert.Equal(waves, LevelManager.Instance.CurrentEndless);
    }

    [Fact]
    public void J5_EndlessRunShowsWaveAndScoreOnDeathAndKeepsTheHighest()
    {
        using var game = new TestGame();
        game.Wait(1);
        PlayEndless(game);
        Undead();
        ClearEndlessWaves(game, 2);
        Undead(false);
        // Taken before the fatal hit, so the popup's score can be checked against the score at the
        // moment of death.
        int score = GameController.InGameScore;
        // Undead is already off here, so this hit ends the run; the 2.5 s wait gives the end popup
        // time to show.
        game.Run("call PlayerController.HitPlayer", "wait 2.5");

        Assert.True(Active("UIManager/PopupPage/PopupWinGame"));
        int wave = LevelManager.Instance.CurrentEndless;
        Assert.Equal("ENDLESS:  " + wave, Text("UIManager/PopupPage/PopupWinGame/Mode"));
        Assert.Equal(score.ToString(), Text("UIManager/PopupPage/PopupWinGame/NumberScore"));
        Assert.Equal(wave.ToString(), Text("UIManager/PopupPage/PopupWinGame/HighestWaveShow/HighestWave"));
        Assert.Equal(score, GameData.Instance.PlayerInfo.EndlessHighestScore);
        Assert.Equal(wave, GameData.Instance.PlayerInfo.EndlessHighestWave);

        // A worse second run keeps the highest wave and score.
        game.Run("click UIManager/PopupPage/PopupWinGame/ButtonMap", "click UIManager/SelectLevelPage/ButtonEndless");
        Play(game);
        game.Run("call PlayerController.HitPlayer", "wait 2.5");
        // The second run dies at once with score 0, so the popup must still show the first run's
        // wave and score as the highest.
        Assert.Equal("0", Text("UIManager/PopupPage/PopupWinGame/NumberScore"));
        Assert.Equal(score.ToString(), Text("UIManager/PopupPage/PopupWinGame/HighestScore"));
        Assert.Equal(wave.ToString(), Text("UIManager/PopupPage/PopupWinGame/HighestWaveShow/HighestWave"));
        Assert.Equal(wave, GameData.Instance.PlayerInfo.EndlessHighestWave);
    }

    [Fact]
    public void EndlessDrawsItsRoundFromTheFirstSixLevelsWithOneRockWaveAtMostAndEndsWithABoss()
    {
        using var game = new TestGame();
        // Pool of every wave in the first six levels; every wave drawn for an endless round must
        // come from it.
        var levels = LevelManager.Instance.Levels.Take(6).SelectMany(l => l.Waves).ToList();
        // The private loader is called directly with a fresh list and the arguments false and 0,
        // with no need to play the game.
        var load = typeof(LevelManager).GetMethod("LoadWaveForEndless", BindingFlags.NonPublic | BindingFlags.Instance);
        // Repeats the load 20 times so the rules are checked over several rounds, not just one.
        for (int run = 0; run < 20; run++)
        {
            var waves = new List<WaveData>();
            load.Invoke(LevelManager.Instance, new object[] { waves, false, 0 });
            Assert.Equal(LevelManager.Instance.NumberWavePerBoss, waves.Count);
            Assert.All(waves, w => Assert.Contains(w, levels));
            Assert.Equal(WaveType.Boss, waves[^1].WaveType);
            // The round is everything before the final boss wave; it may hold no boss or gift-box
            // wave and at most one rock wave.
            var round = waves.Take(waves.Count - 1).ToList();
            Assert.DoesNotContain(round, w => w.WaveType == WaveType.Boss || w.WaveType == WaveType.GiftBox);
            Assert.True(round.Count(w => w.WaveType == WaveType.Rock) <= 1);
        }
    }

    [Fact]
    public void EndlessCoinAndPowerRiseEachWaveAndRiseFasterAfterEachBossRound()
    {
        using var game = new TestGame();
        game.Wait(1);
        PlayEndless(game);
        Undead();
        var lm = LevelManager.Instance;
        bool bossInLastWave = false;
        ClearEndlessWaves(game, 1);
        // After one wave both values sit one step of 25 above their starting values of 300 and
        // 1400.
        Assert.Equal(300 + 25, GameController.InGameCoin);
        Assert.Equal(1400 + 25, lm.CPEndless);

        ClearEndlessWaves(game, 16, () =>
        {
            // NumberWavePerBoss - 1 is the last wave of the first round, where the boss must be
            // among the enemies.
            if (lm.CurrentEndless == lm.NumberWavePerBoss - 1)
                bossInLastWave |= lm.InGameEnemies.Any(e => e.GetComponent<Boss>() != null);
        });
        Assert.True(bossInLastWave);
        // Totals are 725 coins and 1815 power: 50 and 40 more than fifteen plain steps of 25,
        // which is the faster rise after the boss round.
        Assert.Equal(300 + 15 * 25 + 50, GameController.InGameCoin);
        Assert.Equal(1400 + 15 * 25 + 40, lm.CPEndless);
    }

    [Fact]
    public void J6_BossModeFightsTheChosenBossAndEndsInTheBossPopup()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonBoss");
        // A fresh player may fight only the first boss.
        game.Run("click UIManager/SelectLevelBossPage/Boss2");
        // The click on Boss2 must leave the start page closed.
        Assert.False(Active("UIManager/StartPage"));
        PlayBoss1(game);
        Assert.Equal(ModePlay.Boss, LevelManager.PlayMode);
        game.Wait(3);
        Assert.Contains(LevelManager.Instance.InGameEnemies, e => e.GetComponent<Boss>() != null);
        // Polls once a second for up to 60 s and stops early once the end popup shows; the asserts
        // below fail if it never does.
        for (int i = 0; i < 60 && !Active("UIManager/PopupPage/PopupWinGame"); i++) game.Wait(1);

        Assert.Equal("BOSS ", Text("UIManager/PopupPage/PopupWinGame/Mode"));
        // Beating the first boss moves the player's level to 1.
        Assert.Equal(1, GameData.Instance.PlayerInfo.CurrentLevel);
        // NEXT leads on to the next boss, now open.
        game.Run("click UIManager/PopupPage/PopupWinGame/ButtonNext");
        Assert.True(Active("UIManager/StartPage"));
        // A tuple compares the selected level and the play mode in one assert.
        Assert.Equal((1, ModePlay.Boss), (LevelManager.CurrentLevelSelect, LevelManager.PlayMode));
    }

    [Fact]
    public void ABossFightAfterAGameLeftWithEnemiesAliveEndsWhenTheBossIsBeaten()
    {
        using var game = new TestGame();
        PlayLevel1(game);
        // Waits up to 15 s in half-second steps, so the level is left while enemies are still
        // alive.
        for (int i = 0; i < 30 && LevelManager.Instance.InGameEnemies.Count == 0; i++) game.Wait(0.5f);
        game.Run("click UIManager/GamePage/ButtonPause", "click UIManager/PopupPage/PopupPause/ButtonMap",
            "click UIManager/SelectLevelPage/ButtonBack");
        PlayBoss1(game);
        for (int i = 0; i < 60 && !Active("UIManager/PopupPage/PopupWinGame"); i++) game.Wait(1);
        Assert.Equal("BOSS ", Text("UIManager/PopupPage/PopupWinGame/Mode"));
    }

    [Fact]
    public void TheSavedDroneFliesAndNoneWhileNoneIsOwned()
    {
        string data;
        using (var game = new TestGame())
        {
            data = game.DataPath;
            PlayLevel1(game);
            // All five drone children are inactive for a player who owns none.
            Assert.All(Enumerable.Range(0, 5), i => Assert.False(PlayerController.Instance.DroneController.transform.GetChild(i).gameObject.activeSelf));
            // Drone 4 bought earlier, then chosen on the start page for the next game.
            GameData.Instance.CurrentPlayer.Drones[3].Level = 0;
            // The data is saved before the player goes back to the map; the 0.1 s wait lets the
            // drone popup open before its item is tapped.
            game.Run("call GameData.SaveShipData", "click UIManager/GamePage/ButtonPause", "click UIManager/PopupPage/PopupPause/ButtonMap",
                "click UIManager/SelectLevelPage/Scroll/Content/Level1", "click UIManager/StartPage/ButtonDrone",
                "wait 0.1", "click UIManager/StartPage/PopupDroidOrShip/Content/Item4");
            Play(game);
            // Quits so the session's data is written before a second TestGame opens the same data
            // path.
            game.Commands.Quit();
        }
        using (var again = new TestGame(data))
        {
            PlayLevel1(again);
            var drones = PlayerController.Instance.DroneController.transform;
            // Exactly one drone, Drone4, is active after the reload.
            Assert.Equal(new[] { "Drone4" }, Enumerable.Range(0, 5).Select(drones.GetChild).Where(d => d.gameObject.activeSelf).Select(d => d.name));
        }
    }

    [Fact]
    public void J7_PauseStopsGameTimeUntilResume()
    {
        using var game = new TestGame();
        PlayLevel1(game);
        // Moves the ship aside and waits for the first wave; InGameEnemies[0] needs at least one
        // enemy by then.
        game.Run("touch 0 -4", "drag 4 -4", "wait 0.2", "release", "wait 2.4");
        var enemy = LevelManager.Instance.InGameEnemies[0];

        game.Run("click UIManager/GamePage/ButtonPause");
        Assert.True(Active("UIManager/PopupPage/PopupPause/ButtonMap"));
        Vector3 at = enemy.position;
        game.Wait(2);
        // While paused, time scale is 0 and an enemy's position stays the same across 2 s.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, enemy.position);
        game.Run("click UIManager/PopupPage/PopupPause/ButtonResume", "wait 0.2");
        Assert.NotEqual(at, enemy.position);

        // The app sent to the background pauses too; while trying a ship the popup hides map and replay.
        game.Run("call GameController.TryShip", "pause");
        Assert.True(Active("UIManager/PopupPage/PopupPause"));
        Assert.False(Active("UIManager/PopupPage/PopupPause/ButtonMap"));
        Assert.False(Active("UIManager/PopupPage/PopupPause/ButtonReplay"));
        at = enemy.position;
        game.Run("resume", "wait 1");
        // Coming back from the background does not resume the game; only the Resume button sets
        // the time scale back to 1.
        Assert.Equal(at, enemy.position);
        game.Run("click UIManager/PopupPage/PopupPause/ButtonResume");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J8_BombSpendsOneHitsEveryEnemyAndClearsEnemyBullets()
    {
        using var game = new TestGame();
        // Buys one bomb pack, closes the popup and taps the bomb again to check that the tap opens
        // the shop instead of selecting it.
        game.Run("wait 1", "click UIManager/HomePage/ButtonBoss", "click UIManager/SelectLevelBossPage/Boss1",
            "click UIManager/StartPage/ItemPage/Item3", "click UIManager/StartPage/PopupBuyItem/BuyItem1/ButtonBuy",
            "click UIManager/StartPage/PopupBuyItem/ButtonClose", "click UIManager/StartPage/ItemPage/Item3");
        // The bomb is bought on the start page, never chosen to be spent at the start.
        Assert.True(Active("UIManager/StartPage/PopupBuyItem"));
        Assert.False(Active("UIManager/StartPage/ItemPage/Item3/Selected"));
        game.Run("click UIManager/StartPage/PopupBuyItem/ButtonClose");
        Play(game);
        Assert.Equal("1", Text("UIManager/GamePage/ButtonBomb/NumberBomb"));
        // Waits 4 s for the boss to appear before its hit points are read.
        game.Wait(4);
        var boss = (Boss)Commands.FindComponent(typeof(Boss));
        float hp = boss.CurHp;

        game.Run("click UIManager/GamePage/ButtonBomb");
        // One bomb takes exactly 100 from the boss's current hit points.
        Assert.Equal(hp - 100, boss.CurHp);
        Assert.Empty(EnemyBulletPool.Pool._spawned);
        Assert.Equal("0", Text("UIManager/GamePage/ButtonBomb/NumberBomb"));
        // NumberItem[3] is the bomb count: the one bought is gone.
        Assert.Equal(0, GameData.Instance.PlayerInfo.NumberItem[3]);
    }

    [Fact]
    public void BombIsRefusedWithoutOneAndWhileCoolingDown()
    {
        using var game = new TestGame();
        PlayLevel1(game);
        Undead();
        game.Run("click UIManager/GamePage/ButtonBomb");
        // With no bomb, the tap is refused: the throw flag stays true and the count stays 0.
        Assert.True(PlayerController.Instance.canThrowBomb);
        Assert.Equal(0, GameData.Instance.PlayerInfo.NumberItem[3]);

        // With two bombs, the first throw spends one and starts the cool-down, so a throw 10 s
        // later is refused and the count stays at 1.
        GameData.Instance.PlayerInfo.AddItem(3, 2);
        game.Run("click UIManager/GamePage/ButtonBomb");
        Assert.False(PlayerController.Instance.canThrowBomb);
        Assert.Equal(1, GameData.Instance.PlayerInfo.NumberItem[3]);
        game.Run("wait 10", "click UIManager/GamePage/ButtonBomb");
        Assert.Equal(1, GameData.Instance.PlayerInfo.NumberItem[3]);
        // The cool-down lasts its 20 s of game time.
        game.Wait(10.1f);
        Assert.True(PlayerController.Instance.canThrowBomb);
        game.Run("click UIManager/GamePage/ButtonBomb");
        Assert.Equal(0, GameData.Instance.PlayerInfo.NumberItem[3]);
    }

    [Fact]
    public void J9_DraggingMovesTheShipAndTheDroneFollowsAndFires()
    {
        using var game = new TestGame();
        // Offset mode keeps the ship's distance to the finger, so dragging from (0, -4) to (1.5,
        // -3) moves the ship by (1.5, 1) to (1.5, -3).
        SetMoveMode(game, "ButtonOffset");
        // A player who owns drone 1 and chose it earlier.
        GameData.Instance.CurrentPlayer.Drones[0].Level = 0;
        GameData.Instance.PlayerInfo.IndexDrone = 0;
        PlayLevel1(game);
        game.Run("touch 0 -4", "drag 1.5 -3", "wait 0.5");
        Near(new Vector3(1.5f, -3f), PlayerController.Instance.transform.position);
        var drone = PlayerController.Instance.DroneController.transform;
        Assert.True((drone.position - PlayerController.Instance.DronePosition.position).magnitude < 0.01f);
        // The drone sits at the player's DronePosition, no more than 1.28 units from the ship.
        Assert.True((drone.position - PlayerController.Instance.transform.position).magnitude <= 1.28f + 0.01f);
        // Drone bullets in the pool show the drone has fired.
        Assert.NotEmpty(DroneBulletPool.Pool._spawned);
        game.Run("release");
    }

    // Drones chosen during play (the test menu's drone buttons) fire at once: drone 5's lightning and drone 2's
    // beam show, and drone 3's rockets fly the way they face.
    [Fact]
    public void DronesChosenDuringPlayFire()
    {
        using var game = new TestGame();
        PlayLevel1(game);
        var drones = PlayerController.Instance.DroneController.transform;
        // ChangeDrone takes a zero-based index: 4 is Drone5, 1 is Drone2 and 2 is Drone3.
        game.Run("call TestMenu.ChangeDrone 4");
        var lightning = drones.Find("Drone5/Lightning").GetComponent<LineRenderer>();
        bool shown = false;
        // The lightning is checked on every frame over 60 frames and counts if it is enabled on
        // any one of them.
        for (int i = 0; i < 60; i++) { game.Wait(Commands.FrameTime); shown |= lightning.enabled; }
        Assert.True(shown);
        game.Run("call TestMenu.ChangeDrone 1", "wait 0.5");
        Assert.True(drones.Find("Drone2/Beam").GetComponent<LineRenderer>().enabled);

        game.Run("call TestMenu.ChangeDrone 2");
        // Waits up to 1200 frames for the first rocket to be spawned.
        for (int i = 0; i < 60 * 20 && DroneBulletPool.Pool._spawned.Count == 0; i++) game.Wait(Commands.FrameTime);
        var rocket = DroneBulletPool.Pool._spawned[0];
        Vector3 from = rocket.position;
        game.Wait(Commands.FrameTime);
        // A dot product above 0.999 means the rocket moved almost exactly along its facing.
        Assert.True(Vector3.Dot(rocket.up, (rocket.position - from).normalized) > 0.999f, "facing " + rocket.up + ", moved " + (rocket.position - from));
    }

    [Theory]
    [InlineData("ButtonOffset", 0f, 0f)]   // the ship keeps its distance to the finger
    [InlineData("ButtonCenter", 1f, 1f)]   // the ship sits a unit above the finger
    public void MoveModesFollowTheFingerWithinTheRange(string mode, float x, float up)
    {
        using var game = new TestGame();
        SetMoveMode(game, mode);
        PlayLevel1(game);
        var ship = PlayerController.Instance.transform;
        game.Run("touch 1 -4", "wait 0.1");
        // Touching at (1, -4) leaves the ship at (0, -4) in offset mode and puts it at (1, -3) in
        // centre mode; dragging to (2, -4) then moves it one unit right.
        Near(new Vector3(x, -4f + up), ship.position);
        game.Run("drag 2 -4", "wait 0.1");
        Near(new Vector3(x + 1, -4f + up), ship.position);
        // Past the edge of the screen the ship stops at its range (4 across, 7 up and down).
        game.Run("drag 20 -20", "wait 0.5");
        // Both drags overshoot, so the ship stops at the corners of its range, whatever the mode.
        Near(new Vector3(4f, -7f), ship.position);
        game.Run("drag -20 20", "wait 0.5");
        Near(new Vector3(-4f, 7f), ship.position);
        game.Run("release");
        // Puts the static setting back so later tests start from the same move mode.
        GameConfig.MoveMode = 1;
    }

    [Fact]
    public void J10_StartingWithTheFirstPowerItemSpendsItForBulletLevelThree()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/Scroll/Content/Level1",
            "click UIManager/StartPage/ItemPage/Item0");
        // None yet: the tap shows the item's packs; the first costs 200 gold for one.
        Assert.True(Active("UIManager/StartPage/PopupBuyItem"));
        Assert.Equal("Power x3", Text("UIManager/StartPage/PopupBuyItem/MainName"));
        game.Run("click UIManager/StartPage/PopupBuyItem/BuyItem1/ButtonBuy", "click UIManager/StartPage/PopupBuyItem/ButtonClose",
            "click UIManager/StartPage/ItemPage/Item0");
        // The first pack costs 200, so the starting 1000 gold drops to 800.
        Assert.Equal(800, GameData.Instance.PlayerInfo.Gold);
        Assert.Equal("1", Text("UIManager/StartPage/ItemPage/Item0/Number"));
        Assert.True(Active("UIManager/StartPage/ItemPage/Item0/Selected"));
        Play(game);

        Assert.Equal(3, PlayerController.Instance.PlayerBulletLevel);
        Assert.Equal("Lv 3", Text("UIManager/GamePage/BulletLevelView/TxtLevel"));
        Assert.Equal(0, GameData.Instance.PlayerInfo.NumberItem[0]);
    }

    [Theory]
    [InlineData(1, 1, 5, 0)]
    [InlineData(2, 0, 1, 0)]    // chosen but none left: nothing spent, level 1
    [InlineData(-1, 0, 1, 0)]   // nothing chosen
    public void UseItemSpendsTheChosenItemForItsBulletLevel(int item, int owned, int level, int left)
    {
        using var game = new TestGame();
        game.Wait(1);
        // Item -1 means nothing is chosen, so there is no count to set or check.
        if (item >= 0) GameData.Instance.PlayerInfo.NumberItem[item] = owned;
        UIManager.Instance.StartPage.ItemPage.ItemSelect = item;
        // Starting from 7 shows that UseItem sets the level rather than keeping the old value,
        // even when nothing is spent.
        PlayerController.Instance.PlayerBulletLevel = 7;
        PlayerController.Instance.UseItem();
        Assert.Equal(level, PlayerController.Instance.PlayerBulletLevel);
        if (item >= 0) Assert.Equal(left, GameData.Instance.PlayerInfo.NumberItem[item]);
    }

    [Fact]
    public void APackCostingMoreGoldThanOwnedIsRefused()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay", "click UIManager/SelectLevelPage/Scroll/Content/Level1",
            "click UIManager/StartPage/ItemPage/Item2", "click UIManager/StartPage/PopupBuyItem/BuyItem2/ButtonBuy");
        // The second pack costs more than the 1000 gold a new player has, so the buy is refused
        // and no gold or item changes hands.
        Assert.Equal("Not enough gold", Text("UIManager/PopupAnnounce/GetRewardAnnounce/TextInformation"));
        Assert.Equal(1000, GameData.Instance.PlayerInfo.Gold);
        Assert.Equal(0, GameData.Instance.PlayerInfo.NumberItem[2]);
        Assert.False(Active("UIManager/StartPage/ItemPage/Item2/Selected"));
    }
}
