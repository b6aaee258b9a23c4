using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J3 (a story level from the level choice to the win popup) and J4 (losing), and the rules they rest on.
public class StoryLevelTests
{
    // Chooses the level on the map and starts it with the start page's buttons, as a player taps them.
    static void StartLevel(TestGame game, int level)
    {
        game.Wait(2);
        if (level > 1) game.Run("call TestMenu.ButtonUnlockAllMap");
        game.Run("click UIManager/HomePage/ButtonPlay", "wait 1",
            "click UIManager/SelectLevelPage/Scroll/Content/Level" + level, "wait 1",
            "click UIManager/StartPage/ButtonPlay", "wait 1",
            "click UIManager/StartPage/CombatPowerAnnoune/ButtonStart", "wait 6");
    }

    static bool Shown(string path) => Commands.FindPath(path).activeInHierarchy;

    static void WaitFor(TestGame game, Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) game.Wait(0.1f);
        Assert.True(done(), "not reached in " + seconds + " s of game time");
    }

    // Offset move mode: the ship follows the pointer's moves, so the pointer moves by what the ship must.
    static Vector3 _pointer;
    static void Touch(TestGame game, float x, float y) { _pointer = new Vector3(x, y); game.Run($"touch {x} {y}"); }
    static void DragShipTo(TestGame game, Vector3 to)
    {
        _pointer += to - PlayerController.Instance.transform.position;
        game.Run($"drag {_pointer.x} {_pointer.y}", "wait 0.2");
    }

    [Fact]
    public void Level1IsWonThroughTheUiByAShipThatStandsStill()
    {
        using var game = new TestGame();
        game.Wait(2);
        var info = GameData.Instance.PlayerInfo;
        int fuel = info.Fuel, gold = info.Gold;
        StartLevel(game, 1);
        var level = LevelManager.Instance.Levels[0];
        Assert.Equal(fuel - level.FuelCost, info.Fuel);

        game.Run("touch 0 -4", "release");
        WaitFor(game, () => Shown("UIManager/GamePage/BossHpBar"), 60);
        var bar = Commands.FindPath("UIManager/GamePage/BossHpBar").GetComponent<BossHpBar>();
        var boss = LevelManager.Instance.InGameEnemies.Single().GetComponent<Boss>();
        WaitFor(game, () => boss.BossWave != null, 10);
        game.Wait(Commands.FrameTime);
        WaitFor(game, () => boss.CurHp < boss.Hp, 10);
        float hit = boss.CurHp / boss.Hp;
        game.Wait(Commands.FrameTime);
        // The bar shows the hp of this frame's Update: at most what was left after the hit, at least what is left now.
        Assert.InRange(bar.Progress.fillAmount, boss.CurHp / boss.Hp - 1e-4f, hit + 1e-4f);
        WaitFor(game, () => Shown("UIManager/PopupPage/PopupWinGame"), 30);

        // Every enemy of the enemy waves and the boss were shot down; rocks and gift boxes score nothing.
        var data = GameData.Instance.EnemiesData.Datas;
        int score = level.Waves.Where(w => w.WaveType == WaveType.Enemy)
            .Sum(w => w.Paths.SelectMany(p => p.Cells).Sum(c => data[w.Enemies[c.Row].Rows[c.Coll].EnemyId].Score))
            + data[boss.Index].Score;
        Assert.Equal(score, GameController.InGameScore);
        Assert.True(PlayerController.Instance.PlayerBulletLevel > 1, "no bullet level item was taken");
        Assert.True(PlayerController.Instance.transform.position.y > 5, "the ship did not fly off");
        Assert.False(Shown("UIManager/GamePage/BossHpBar"));

        var popup = UIManager.Instance.PopupPage.WinGame;
        Assert.Equal("LEVEL 1", popup.Mode.text);
        Assert.Equal(score.ToString(), popup.NumberScore.text);
        Assert.Equal(score.ToString(), popup.HighestScore.text);
        Assert.Equal(GameController.InGameCoin.ToString(), popup.Coin.text);
        Assert.True(GameController.InGameCoin >= level.CoinReward);
        Assert.Equal(gold + GameController.InGameCoin, info.Gold);
        Assert.Equal(1, info.CurrentLevel);
        Assert.Equal(fuel - level.FuelCost, info.Fuel);
    }

    [Fact]
    public void NextOnTheWinPopupOpensTheNextLevelsStartPage()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        game.Run("touch 0 -4", "release");
        WaitFor(game, () => Shown("UIManager/PopupPage/PopupWinGame"), 90);
        game.Run("click UIManager/PopupPage/PopupWinGame/ButtonNext");
        Assert.True(Shown("UIManager/StartPage"));
        Assert.Equal(1, LevelManager.CurrentLevelSelect);
    }

    static bool[] Locks(string map, string item, int count) =>
        Enumerable.Range(1, count).Select(i => Shown(map + item + i + "/Lock")).ToArray();

    [Fact]
    public void EachMapShowsTheLockOfWhatItsChoiceRefusesUntilItOpens()
    {
        using var game = new TestGame();
        game.Run("wait 1", "click UIManager/HomePage/ButtonPlay");
        const string levels = "UIManager/SelectLevelPage/Scroll/Content/", bosses = "UIManager/SelectLevelBossPage/";
        Assert.Equal(new[] { false, true, true, true, true, true }, Locks(levels, "Level", 6));
        game.Run("click UIManager/SelectLevelPage/ButtonBack", "click UIManager/HomePage/ButtonBoss");
        Assert.Equal(new[] { false, true, true, true, true }, Locks(bosses, "Boss", 5));
        game.Run("call TestMenu.ButtonUnlockAllMap", "click UIManager/SelectLevelBossPage/ButtonBack", "click UIManager/HomePage/ButtonBoss");
        Assert.Equal(new[] { false, false, false, false, false }, Locks(bosses, "Boss", 5));
    }

    [Fact]
    public void TheBossKeepsTheDamageTakenFlyingInSoItsBarNeverRises()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        game.Run("touch 0 -4", "release");
        WaitFor(game, () => Shown("UIManager/GamePage/BossHpBar"), 60);
        var bar = Commands.FindPath("UIManager/GamePage/BossHpBar").GetComponent<BossHpBar>().Progress;
        var boss = LevelManager.Instance.InGameEnemies.Single().GetComponent<Boss>();
        bool hitFlyingIn = false;
        for (float last = 1, t = 0; Shown("UIManager/GamePage/BossHpBar") && t < 60; last = bar.fillAmount, t += Commands.FrameTime)
        {
            game.Wait(Commands.FrameTime);
            hitFlyingIn |= boss.BossWave == null && boss.CurHp < boss.Hp;
            Assert.True(bar.fillAmount <= last + 1e-5f, "the bar rose from " + last + " to " + bar.fillAmount);
        }
        Assert.True(hitFlyingIn);
    }

    // Level 1's first wave parks its enemies in a column at x 0; the ship waits aside, then flies into the lowest.
    static void FlyIntoAnEnemy(TestGame game)
    {
        WaitFor(game, () => LevelManager.Instance.InGameEnemies.Count > 0, 15);
        game.Wait(5);
        var enemy = LevelManager.Instance.InGameEnemies.OrderBy(e => e.position.y).First();
        DragShipTo(game, enemy.position);
        Assert.False(PlayerController.Instance.gameObject.activeSelf, "the ship touched an enemy and lives");
        Assert.True(enemy.gameObject.activeSelf);
        game.Run("release", "wait 2.1");
    }

    [Fact]
    public void AShipThatTouchesAnEnemyDiesThenRevivesOnAnExtraLifeElseTheGameEnds()
    {
        using var game = new TestGame();
        // A player who owns drone 1 and chose it earlier.
        GameData.Instance.CurrentPlayer.Drones[0].Level = 0;
        GameData.Instance.PlayerInfo.IndexDrone = 0;
        StartLevel(game, 1);
        var info = GameData.Instance.PlayerInfo;
        info.AddExtraLife(1);
        Touch(game, 0, -4);
        DragShipTo(game, new Vector3(-3, -4));
        FlyIntoAnEnemy(game);

        Assert.True(Shown("UIManager/PopupPage/RevicePopup"));
        Assert.Equal(0f, Time.timeScale);
        game.Run("click UIManager/PopupPage/RevicePopup/ButtonRevive", "wait 0.1");
        Assert.Equal(0, info.ExtraLife);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("UIManager/PopupPage"));
        Assert.True(PlayerController.Instance.gameObject.activeSelf);
        Assert.Empty(DroneBulletPool.Pool._spawned);

        // The revived ship flies in again, undead for a moment; a touch takes it over and aside, and the drone fires again.
        Touch(game, 0, -8);
        DragShipTo(game, new Vector3(-3, -4));
        game.Wait(3);
        Assert.True(PlayerController.Instance.gameObject.activeSelf);
        Assert.NotEmpty(DroneBulletPool.Pool._spawned);
        FlyIntoAnEnemy(game);

        Assert.False(Shown("UIManager/PopupPage"));
        Assert.False(Shown("UIManager/GamePage"));
        Assert.True(Shown("UIManager/SelectLevelPage"));
        Assert.Equal(0, info.CurrentLevel);
        Assert.Equal(1f, Time.timeScale);
    }

    // After the first touch the guns keep their rate: more touches fire no extra volleys.
    [Fact]
    public void TouchesDuringPlayFireNoExtraVolleys()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        game.Run("touch 0 -4", "release", "wait 1");
        var gun = PlayerController.Instance.CurPlayer;
        BulletPool.Pool.DespawnAll();
        for (int i = 0; i < 5; i++) game.Run("touch 0 -4", "release");
        // Ten frames, less than the gun's fire rate: one volley at most.
        Assert.InRange(BulletPool.Pool._spawned.Count, 0, gun.BulletLevelsPositionData.LevelPositionInfors[gun.BulletLevel].Infors.Count);
    }

    // Enemy4's three bullets (Enemy4Attack) and Enemy5's fan (Enemy17Attack, here of an even count) are centred
    // on straight down.
    [Fact]
    public void EnemyFansAreCentredOnStraightDown()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        var enemy4 = EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[3]);
        var enemy5 = EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[4]);
        enemy4.position = new Vector3(-2, 3);
        enemy5.position = new Vector3(2, 3);
        var fan = enemy5.GetComponent<Enemy17Attack>();
        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(Enemy17Attack).GetField("_numberLevel", hidden).SetValue(fan, 4);
        enemy4.GetComponent<EnemyAttack>().Attack();
        fan.Attack();
        game.Wait(0.85f);
        var direct = typeof(EnemyBulletMoveDirect).GetField("_moveDirect", hidden);
        foreach (bool rotate in new[] { true, false })
        {
            var bullets = EnemyBulletPool.Pool._spawned.Where(b => (b.GetComponent<EnemyBulletRotate>() != null) == rotate).ToList();
            Assert.Equal(rotate ? 3 : 4, bullets.Count);
            var sum = bullets.Aggregate(Vector3.zero, (s, b) => s + (Vector3)direct.GetValue(b.GetComponent<EnemyBulletMoveDirect>()));
            Assert.True(sum.y < 0 && Mathf.Abs(sum.x) < 1e-3f, "the fan sums to " + sum);
        }
    }

    // Enemy7's laser (Enemy7Attack, LaserScript) steps its texture through its frames (LayerSprites); an Enemy7
    // despawned while firing fires again when the pool reuses it.
    [Fact]
    public void Enemy7sLaserAnimatesAndFiresAgainWhenItsEnemyIsReused()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        var ship = PlayerController.Instance.transform;
        var enemy = EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[6]);
        enemy.position = ship.position + new Vector3(3, 4);
        enemy.GetComponent<EnemyAttack>().Attack();
        var line = enemy.Find("ViewObj/Laser").GetComponent<LineRenderer>();
        var offsets = new SortedSet<float>();
        for (int i = 0; i < 30; i++) { game.Wait(Commands.FrameTime); offsets.Add(line.material.mainTextureOffset.y); }
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1f }, offsets);

        EnemyPool.Pool.Despawn(enemy);
        game.Wait(0.1f);
        Assert.Same(enemy, EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[6]));
        enemy.position = ship.position + new Vector3(0, 4);
        enemy.GetComponent<EnemyAttack>().Attack();
        game.Wait(1.1f);
        Assert.False(ship.gameObject.activeSelf);
    }

    // The enemies' hp is their data hp times the level's power over the player's: x2 when the level is the
    // stronger, x1.5 otherwise (GameController.TypeGame is CombatPower when nothing is fetched).
    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void EnemyHpScalesWithTheLevelsCombatPowerOverThePlayers(int levelNumber, bool levelStronger)
    {
        using var game = new TestGame();
        StartLevel(game, levelNumber);
        game.Run("touch 0 -4", "release");
        WaitFor(game, () => LevelManager.Instance.InGameEnemies.Count > 0, 5);
        float levelCp = LevelManager.Instance.CurLevelData.CombatPower, playerCp = GameData.Instance.GetPlayerCp();
        Assert.Equal(levelStronger, levelCp > playerCp);
        float scale = levelCp / playerCp * (levelStronger ? 2f : 1.5f);
        foreach (var enemy in LevelManager.Instance.InGameEnemies.Select(e => e.GetComponent<Enemy>()))
            Assert.Equal(GameData.Instance.EnemiesData.Datas[enemy.Index].Hp * scale, enemy.Hp, 3);
    }

    // Each enemy wave drops exactly the items its data lists, from the enemies killed in it, and every kill
    // scores the enemy's score once. The ship waits aside (its shots miss, the drops fall past it) and a bomb
    // kills the parked wave.
    [Fact]
    public void EachWaveDropsItsListedItemsFromKilledEnemiesAndEveryKillScoresOnce()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        Touch(game, 0, -4);
        DragShipTo(game, new Vector3(-3, -4));
        var level = LevelManager.Instance.CurLevelData;
        var dropped = new HashSet<Transform>();
        int score = 0;
        for (int w = 0; w < 2; w++)
        {
            WaitFor(game, () => LevelManager.Instance.InGameEnemies.Count > 0, 15);
            game.Wait(5);
            var enemies = LevelManager.Instance.InGameEnemies.Select(e => e.GetComponent<Enemy>()).ToList();
            Assert.Equal(level.Waves[w].Paths.Sum(p => p.Cells.Count), enemies.Count);
            score += enemies.Sum(e => GameData.Instance.EnemiesData.Datas[e.Index].Score);
            game.Run("call PlayerController.ThrowBomb", "wait 0.1");

            Assert.Empty(LevelManager.Instance.InGameEnemies);
            Assert.All(enemies, e => Assert.False(e.IsLive));
            Assert.Equal(score, GameController.InGameScore);
            var items = ItemPool.Pool._spawned.Where(t => t.CompareTag("I") && dropped.Add(t)).Select(t => t.GetComponent<ItemBase>().GetId());
            var listed = level.Waves[w].Items.List.SelectMany(i => Enumerable.Repeat((int)i.Type, i.Num));
            Assert.Equal(listed.OrderBy(i => i), items.OrderBy(i => i));
        }
        Assert.Equal(1, PlayerController.Instance.PlayerBulletLevel);
    }

    // What the ship takes (ItemCheckRegion): a bullet level up to at most 10, the super item that fires the
    // top level for a while, and another ship that takes over the firing.
    [Fact]
    public void TheShipTakesLevelUpsToTenTheSuperItemAndAnotherShip()
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        Touch(game, 0, -4);
        DragShipTo(game, new Vector3(-3, -4));
        var player = PlayerController.Instance;
        void Drop(int id)
        {
            var item = ItemPool.Pool.Spawn(LevelManager.Instance.ItemPrefab);
            item.position = player.transform.position + Vector3.up;
            item.GetComponent<ItemBase>().SetItem(id);
            game.Wait(0.1f);
            Assert.False(item.gameObject.activeSelf);
        }

        player.PlayerBulletLevel = 9;
        Drop(1);
        Drop(1);
        Assert.Equal(10, player.PlayerBulletLevel);
        Assert.Equal("Lv 10", UIManager.Instance.GamePage.BulletLevelView.TxtLevel.text);

        player.PlayerBulletLevel = 2;
        Drop(0);
        game.Wait(0.5f);
        Assert.Equal(player.CurPlayer.BulletLevelsPositionData.LevelPositionInfors.Count - 1, player.CurPlayer.BulletLevel);
        game.Wait(5);
        Assert.False(player.IsSuper);
        Assert.Equal(2, player.CurPlayer.BulletLevel);

        // A gift box broken by the ship's shots pays 5 coins for each coin it throws, and the coins fly to the ship.
        int coin = GameController.InGameCoin;
        var box = EnemyPool.Pool.Spawn(LevelManager.Instance.GiftBoxPrefab);
        box.position = player.transform.position + new Vector3(0, 3);
        box.GetComponent<GiftBox>().Init(0);
        game.Wait(1);
        Assert.False(box.gameObject.activeSelf);
        Assert.InRange(GameController.InGameCoin - coin, 25, 50);
        Assert.Equal(0, (GameController.InGameCoin - coin) % 5);
        game.Wait(3);
        Assert.DoesNotContain(ItemPool.Pool._spawned, t => t.GetComponent<Coin>() != null);

        var first = player.CurPlayer;
        Drop(3);
        Assert.Equal(1, PlayerController.CurPlayerIndex);
        Assert.Equal(1, player.CurPlayer.PlayerIndex);
        Assert.False(first.gameObject.activeSelf);
        BulletPool.Pool.DespawnAll();
        game.Wait(0.5f);
        Assert.Contains(BulletPool.Pool._spawned, b => b.GetComponent<PlayerBullet>().PlayerId == 1);
        Assert.DoesNotContain(BulletPool.Pool._spawned, b => b.GetComponent<PlayerBullet>().PlayerId == 0);
    }

    // An empty grid slot on a path holds no enemy, and its wave does not wait for one there.
    [Fact]
    public void AnEmptySlotOnAPathDoesNotHoldItsWave()
    {
        using var game = new TestGame();
        var level = new LevelData();
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(LevelManager.Instance.Levels[0]), level);
        level.Waves[0].Paths[0].Cells.Add(new Cell());
        LevelManager.Instance.Levels[0] = level;
        StartLevel(game, 1);
        Touch(game, 0, -4);
        DragShipTo(game, new Vector3(-3, -4));
        WaitFor(game, () => LevelManager.Instance.InGameEnemies.Count > 0, 15);
        game.Wait(5);
        Assert.Equal(3, LevelManager.Instance.InGameEnemies.Count);
        game.Run("call PlayerController.ThrowBomb");
        WaitFor(game, () => Commands.FindPath("UIManager/GamePage/WaveView/TxtWave").GetComponent<UnityEngine.UI.Text>().text == "ROUND 2/5", 10);
    }

    // A rock, an enemy bullet, a laser or a diving enemy that meets the ship kills it (PlayerController.OnTriggerStay2D,
    // EnemyBullet, LaserScript, EnemyMove.MoveAttackPlayer); the lost game then goes back to the map.
    [Theory]
    [InlineData("rock")]
    [InlineData("bullet")]
    [InlineData("laser")]
    [InlineData("dive")]
    public void ARockAnEnemyBulletALaserOrADiveKillsTheShip(string what)
    {
        using var game = new TestGame();
        StartLevel(game, 1);
        game.Run("touch 0 -4", "release");
        var ship = PlayerController.Instance.transform;
        if (what == "rock")
        {
            var rock = EnemyPool.Pool.Spawn(LevelManager.Instance.BigRock[0]);
            rock.position = ship.position;
            rock.GetComponent<Rock>().InitRockHp(100);
        }
        else if (what == "dive")
        {
            var enemy = EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[0]);
            enemy.position = ship.position + new Vector3(0, 4);
            enemy.GetComponent<EnemyMove>().MoveAttackPlayer(DG.Tweening.Ease.OutQuad);
            game.Wait(0.3f);
            Assert.True(ship.gameObject.activeSelf);
            game.Wait(0.8f);
        }
        else if (what == "laser")
        {
            // Enemy7 fires a laser straight down after a warning; a spawned enemy takes no damage (Enemy.OnEnable).
            var enemy = EnemyPool.Pool.Spawn(LevelManager.Instance.EnemyPrefabs[6]);
            enemy.position = ship.position + new Vector3(0, 4);
            enemy.GetComponent<EnemyAttack>().Attack();
            game.Wait(0.9f);
            Assert.True(ship.gameObject.activeSelf);
            game.Wait(0.2f);
        }
        else
        {
            var attack = LevelManager.Instance.EnemyPrefabs[1].GetComponent<EnemyAttack>();
            var prefab = (GameObject)typeof(EnemyAttack).GetField("BaseBulletPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(attack);
            EnemyBulletPool.Pool.Spawn(prefab).position = ship.position;
        }
        game.Wait(0.1f);
        Assert.False(ship.gameObject.activeSelf);
        game.Wait(2.1f);
        Assert.True(Shown("UIManager/SelectLevelPage"));
    }
}
