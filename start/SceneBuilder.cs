using System.Collections.Generic;
using UnityEngine;

// The scene: what the editor's scene file holds, built in code. Objects are made in the order below, and
// that order is the Awake order (Host.EndLoading wakes them in creation order).
//
//  1. BuildCore (this file)    Main Camera, the layer collision matrix, the pools, SoundController,
//                              BackButtonController, ServerController, NotificationController,
//                              ConfigByFireBase, GameData (+ CountDownController child), GameConfig,
//                              DataConfig, QuestController: what the UI's Awake/OnEnable may read.
//  2. BuildUI()                SceneBuilder.UI.cs (SB-B): the Canvas with UIManager, its pages and popups,
//                              LoadingPage, TopBar, EffectCurrency, TestMenu (its fields are all UI, so it
//                              lives under the canvas in the UI part).
//  3. BuildGameplay()          SceneBuilder.Gameplay.cs: PathManager, the prefabs (bullets, enemies, bosses,
//                              rocks, gift box, coin, item, effects, score popup), LevelManager, the player
//                              with its five ships, the DroneController with its five drones, the game
//                              background and clouds, GameController.
//  4. WireScene() (this file)  links between objects of different phases (GameConfig.LevelManager).
// Serialized List/array/string/[Serializable] fields left unset get their empty value from the stand-in's
// AddComponent (as Unity's serializer gives them), so no part needs to set empty lists by hand.
//
// Shared statics (set while building; read them from BuildUI if needed, core ones exist before BuildUI):
//   core:     MainCamera (Camera), Data (GameData), Config (GameConfig), Colors (DataConfig),
//             Sound (SoundController), Quests (QuestController)
//   gameplay: Levels (LevelManager), Game (GameController), Player (PlayerController), Drones (DroneController)
//             -- these exist only after BuildUI.
//   ui:       UI (UIManager), Combat (CombatPowerAnnoune); BuildUI needs no WireUI step (the
//             pause popup's replay button reads Game when clicked).
// Layers (the project's physics settings, in SetLayerCollisions): 8 Player, 9 PlayerBullet, 10 Enemy (enemy
// bodies, boss, rocks, gift boxes), 11 EnemyBullet, 12 Item (items, coins), 13 DroneBullet. Only these pairs
// meet: Player-Enemy, Player-EnemyBullet, PlayerBullet-Enemy, DroneBullet-Enemy. UI objects stay on layer 0,
// which meets nothing.
public static partial class SceneBuilder
{
    public const int LayerPlayer = 8;
    public const int LayerPlayerBullet = 9;
    public const int LayerEnemy = 10;
    public const int LayerEnemyBullet = 11;
    public const int LayerItem = 12;
    public const int LayerDroneBullet = 13;

    static Camera MainCamera;
    static GameData Data;
    static GameConfig Config;
    static DataConfig Colors;
    static SoundController Sound;
    static QuestController Quests;

    static void BuildScene()
    {
        BuildCore();
        BuildUI();
        BuildGameplay();
        WireScene();
    }

    static void BuildCore()
    {
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        MainCamera = cam.Add<Camera>();
        MainCamera.orthographic = true;
        MainCamera.orthographicSize = 8;

        SetLayerCollisions();

        Obj("BulletPool").Add<BulletPool>();
        Obj("EnemyPool").Add<EnemyPool>();
        Obj("EnemyBulletPool").Add<EnemyBulletPool>();
        Obj("DroneBulletPool").Add<DroneBulletPool>();
        Obj("EffectPool").Add<EffectPool>();
        Obj("ItemPool").Add<ItemPool>();
        Obj("ScoreJumpPool").Add<ScoreJumpPool>();
        Obj("ImageEfxPool").Add<ImageEfxPool>();

        Sound = Obj("SoundController").Add<SoundController>();
        Sound.EatItem = new AudioClip { name = "eat_item" };
        Sound.EnemyExp = new[]
        {
            new AudioClip { name = "enemy_exp1" }, new AudioClip { name = "enemy_exp2" }, new AudioClip { name = "enemy_exp3" }
        };
        Sound.GamePlay = new AudioClip { name = "game_play" };
        Sound.Click = new AudioClip { name = "click" };

        Obj("BackButtonController").Add<BackButtonController>();
        Obj("ServerController").Add<ServerController>();
        var notification = Obj("NotificationController").Add<NotificationController>();
        notification.Title = new[] { "Galaxy needs you!", "Enemies are back!", "Your ship is ready" };
        notification.Message = new[]
        {
            "Come back and defend the galaxy.", "A new wave is coming, pilot.", "Your fuel is full, time to fly!"
        };
        Obj("ConfigByFireBase").Add<ConfigByFireBase>();

        BuildGameData();

        Config = Obj("GameConfig").Add<GameConfig>();
        // The play field: the camera shows x in [-4.5, 4.5] and y in [-8, 8]; bullets, items, rocks and
        // gift boxes leave a little beyond it. The enemy grid is 7 x 7 cells of 1 x 1 around LevelManager.
        Config.BulletMoveRangX = 5.5f;
        Config.BulletMoveRangY = 10f;
        Config.DistanceX = 1f;
        Config.DistanceY = 1f;
        Config.NumLevelOfGame = 6;
        Config.NumBossOffGame = 5;
        Config.NumShipOfGame = 5;
        Config.NumDroneOfGame = 5;

        Colors = Obj("DataConfig").Add<DataConfig>();
        Colors.GemColor = new Color(0.9f, 0.3f, 1f, 1f);
        Colors.GemPriceColor = new Color(0.9f, 0.3f, 1f, 1f);
        Colors.GoldColor = new Color(1f, 0.85f, 0.2f, 1f);
        Colors.FuelColor = new Color(0.3f, 1f, 0.4f, 1f);
        Colors.VideoColor = Color.white;
        Colors.DolarColor = Color.white;
        Colors.WarningColor = new Color(1f, 0.25f, 0.25f, 1f);
        Colors.AlphaZeroColor = new Color(1f, 1f, 1f, 0f);
        Colors.BtnActive = Blank("btn_active");
        Colors.BtnDeactive = Blank("btn_deactive");
        Colors.GemSprite = Blank("icon_gem");
        Colors.CoinSprite = Blank("icon_coin");
        Colors.FuelSprite = Blank("icon_fuel");

        Quests = Obj("QuestController").Add<QuestController>();
        Quests.MissionData = Load<MissionData>("MissionData");
        Quests.AchievementData = Load<AchievementData>("AchievementData");
    }

    // GameData with every data asset, and its CountDownController child with the countdowns it reads.
    static void BuildGameData()
    {
        var go = Obj("GameData");
        Data = go.Add<GameData>();
        Data.EnemiesData = Load<EnemiesData>("EnemiesData");
        Data.ItemsData = Load<ItemsData>("ItemsData");
        Data.ShipsUpgradeData = Load<ShipsUpgradeData>("ShipsUpgradeData");
        Data.DronesUpgradeData = Load<DronesUpgradeData>("DronesUpgradeData");
        Data.ShopCoinData = Load<ShopCoinData>("ShopCoinData");
        Data.StartItemData = Load<StartItemData>("StartItemData");
        Data.DailyRewardData = Load<DailyRewardData>("DailyRewardData");
        Data.SpinData = Load<SpinData>("SpinData");
        Data.ImageData = Load<ImageData>("ImageData");
        Data.SpecialData = Load<SpecialPackageData>("SpecialPackageData");
        Data.RankData = Load<RankData>("RankData");

        var countDowns = Obj("CountDownController", go).Add<CountDownController>();
        countDowns.CountDownFree = CountDown("CountDownFree", countDowns.gameObject, 300);
        countDowns.CountDownVideo = CountDown("CountDownVideo", countDowns.gameObject, 300);
        // One fuel comes back every 5 minutes below the maximum.
        countDowns.CountDownFuel = CountDown("CountDownFuel", countDowns.gameObject, 300);
        // The free currency videos: a few a day (NumberItem: what each one gives), 5 minutes apart.
        countDowns.CountDownFreeGold = CurrencyCountDown("CountDownFreeGold", countDowns.gameObject, new[] { 500, 1000, 1500 });
        countDowns.CountDownFreeGem = CurrencyCountDown("CountDownFreeGem", countDowns.gameObject, new[] { 5, 10, 15 });
        countDowns.CountDownFreeFuel = CurrencyCountDown("CountDownFreeFuel", countDowns.gameObject, new[] { 2, 3, 4 });
    }

    static LocalCountDown CountDown(string name, GameObject parent, int maxTime)
    {
        var countDown = Obj(name, parent).Add<LocalCountDown>();
        countDown.MaxTime = maxTime;
        return countDown;
    }

    // LocalCountDownForCurrency: the day's countdown on its object, the countdown between videos on its first child.
    static LocalCountDownForCurrency CurrencyCountDown(string name, GameObject parent, int[] numberItem)
    {
        var day = CountDown(name, parent, 24 * 60 * 60);
        var between = CountDown(name + "Video", day.gameObject, 300);
        var currency = day.gameObject.Add<LocalCountDownForCurrency>();
        currency.NumberItem = numberItem;
        currency.Set("_counter", day).Set("_counterSub", between);
        return currency;
    }

    // The project's layer collision matrix: every pair of layers is ignored except the pairs that meet.
    static void SetLayerCollisions()
    {
        var meet = new HashSet<(int, int)>
        {
            (LayerPlayer, LayerEnemy),
            (LayerPlayer, LayerEnemyBullet),
            (LayerPlayerBullet, LayerEnemy),
            (LayerDroneBullet, LayerEnemy),
        };
        for (int a = 0; a < 32; a++)
        {
            for (int b = a; b < 32; b++)
            {
                bool meets = meet.Contains((a, b)) || meet.Contains((b, a));
                Physics2D.IgnoreLayerCollision(a, b, !meets);
            }
        }
    }

    // Links between objects made in different phases.
    static void WireScene()
    {
        Config.LevelManager = Levels.transform;
    }
}
