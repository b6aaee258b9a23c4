/*
 * Builds the game's whole UI hierarchy in code and wires each button to the page components it
 * drives. BuildUI makes the root, then every page object, then attaches each page's component and
 * stores it in the shared static UI field, and only after that runs the per-page builders. The
 * builders add the named children and hook button listeners to the components already stored in
 * UI. The builders depend on one another in order: BuildPopupPage needs the Combat field set by
 * BuildStartPage, and BuildTestMenu looks up the FpsView that BuildGamePage made. The small Ui*
 * helpers at the end give every object a RectTransform and attach its Text, Image or Button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The UI part of the scene: the canvas (the root object "UIManager", so that `show UIManager` prints every
// page) with UIManager, its pages and popups, the top bar, the loading page, EffectCurrency and the test
// menu, with the child names the scripts find and the buttons a player taps. A button's listeners are the
// calls the editor would have wired to it (public methods of scene objects, GameObject.SetActive);
// buttons whose script adds its own listener (ShopCoinItem, the shop items, ButtonMusic...) get none here.
// Pages start hidden except HomePage, TopBar and the (empty) PopupAnnounce. Art is blank.
//
// Main paths (for `click`):
//   UIManager/HomePage/ButtonPlay, ButtonBoss, ButtonShop, ButtonCoinShop, ButtonDaily, ButtonSetting,
//     ButtonAchievement, ButtonRank, ButtonUSA
//   UIManager/TopBar/ButtonGold, ButtonGem, ButtonFuel (currency shop on that tab)
//   UIManager/SelectLevelPage/Scroll/Content/Level1..Level6, ButtonEndless, ButtonBack
//   UIManager/SelectLevelBossPage/Boss1..Boss5, ButtonBack
//   UIManager/StartPage/ButtonPlay (CombatPowerAnnoune), ButtonShip, ButtonDrone, ButtonBack,
//     ItemPage/Item0..Item3, CombatPowerAnnoune/ButtonStart, PopupDroidOrShip/Content/Item1..Item5,
//     PopupBuyItem/BuyItem1..3/ButtonBuy
//   UIManager/GamePage/ButtonPause, ButtonBomb
//   UIManager/PopupPage/PopupWinGame/ButtonVideo, ButtonNext, ButtonMap; PopupPause/ButtonResume, ButtonMap,
//     ButtonReplay; RevicePopup/ButtonRevive, ButtonGiveUp
//   UIManager/ShopPage/Aircrafts/Aircraft1..5, Drones/Drone1..5, ButtonBack
//   UIManager/CoinShopPage/TabCoin, TabGem, TabFuel, SpecialPack/ButtonBuy,
//     CoinShopGroup|GemShopGroup|FuleShopGroup/Scroll/Content/Item/BtnBuy (the first item; the rest are copies)
//   UIManager/DailyRewardPage/ButtonClaim, ButtonClose
//   UIManager/SettingPopup/ButtonMusic, ButtonSound, ButtonCenter, ButtonOffset, ButtonRemoveAds, ButtonRestore,
//     ButtonRate, ButtonBackup, ButtonRestoreData, ButtonClose
//   UIManager/AchievementPage/AchievementScroll/Content/Achievement1../Claim, MissionScroll/Content/Mission1../Claim
//   UIManager/PopupAnnounce/GetRewardAnnounce/ShopButton, ExitButton, BackButton
//   UIManager/RankPopup/ButtonDescription, ButtonClose; UIManager/USAPage/USAQuestProgress/ButtonGetByLevel,
//     ButtonGetByDrone
//   UIManager/TestMenu/ButtonShowTest, TestGroup/Button..., PopupCodeTest/ButtonOk
public static partial class SceneBuilder
{
    /// <summary>
    /// The canvas's UIManager. It is set in BuildUI before any builder runs, and every builder
    /// reads its page fields to get the targets for button listeners.
    /// </summary>
    static UIManager UI;
    /// <summary>
    /// The start page's combat-power popup. BuildStartPage sets it and BuildPopupPage binds the
    /// pause popup's replay button to it, so BuildStartPage has to run first.
    /// </summary>
    static CombatPowerAnnoune Combat;

    static void BuildUI()
    {
        // The root is made with no parent. Everything under it is reached by paths that begin with
        // "UIManager".
        var canvas = Obj("UIManager");
        canvas.Add<RectTransform>();
        // UIManager is added before the pages are made, so that each page component can be stored
        // on it right after it is created.
        UI = canvas.Add<UIManager>();

        // Pages (made first, so every button below can be wired to them).
        var home = UiObj("HomePage", canvas);
        // The false argument makes these page objects start inactive.
        var selectLevel = UiObj("SelectLevelPage", canvas, false);
        var selectBoss = UiObj("SelectLevelBossPage", canvas, false);
        var start = UiObj("StartPage", canvas, false);
        var shop = UiObj("ShopPage", canvas, false);
        var game = UiObj("GamePage", canvas, false);
        var topBar = UiObj("TopBar", canvas);
        var coinShop = UiObj("CoinShopPage", canvas, false);
        var daily = UiObj("DailyRewardPage", canvas, false);
        var achievement = UiObj("AchievementPage", canvas, false);
        var setting = UiObj("SettingPopup", canvas, false);
        var rank = UiObj("RankPopup", canvas, false);
        var rankDescription = UiObj("RankDescriptionPopup", canvas, false);
        var usa = UiObj("USAPage", canvas, false);
        var popup = UiObj("PopupPage", canvas, false);
        // The announce popup's object is active from the start with its content (GetRewardAnnounce) hidden: its
        // PageBase.Awake must have run before PopupAnnounce.NotEnoughCurrency hands out PageBaseBackClicked.
        var announce = UiObj("PopupAnnounce", canvas);

        // Every page component is attached before any Build* call, because the builders wire
        // listeners to UI.SelectLevelPage.ShowPage and similar methods. A method-group listener on
        // a component that is not yet stored would bind to null.
        UI.HomePage = home.Add<HomePage>();
        UI.SelectLevelPage = selectLevel.Add<SelectLevelPage>();
        UI.SelectLevelBossPage = selectBoss.Add<SelectLevelBossPage>();
        UI.StartPage = start.Add<StartPage>();
        UI.ShopPage = shop.Add<ShopPage>();
        UI.GamePage = game.Add<GamePage>();
        UI.TopBar = topBar.Add<TopBar>();
        UI.CoinShopPage = coinShop.Add<CoinShopPage>();
        // The daily, achievement and setting components are kept in locals rather than on UI. They
        // are handed to BuildHomePage and to their own builders.
        var dailyPage = daily.Add<DailyRewardPage>();
        var achievementPage = achievement.Add<AchievementPage>();
        var settingPopup = setting.Add<SettingPopup>();
        UI.PopupPage = popup.Add<PopupPage>();
        UI.Announce = announce.Add<PopupAnnounce>();

        // The builders run in a fixed order. BuildStartPage sets Combat before BuildPopupPage uses
        // it for the replay button.
        BuildHomePage(home, dailyPage, achievementPage, settingPopup, rank, usa);
        BuildTopBar(topBar);
        BuildSelectLevelPages(selectLevel, selectBoss);
        BuildStartPage(start);
        BuildGamePage(game);
        BuildPopupPage(popup);
        BuildShopPage(shop);
        BuildCoinShopPage(coinShop);
        BuildDailyRewardPage(daily, dailyPage);
        BuildAchievementPage(achievement, achievementPage);
        BuildSettingPopup(setting, settingPopup);
        BuildRankPopups(rank, rankDescription);
        BuildUSAPage(usa);
        BuildAnnounce(announce);

        // The loading page is created after all the pages, so it sits later among the canvas
        // children than each of them.
        var loading = UiObj("LoadingPage", canvas);
        // The "View" image starts inactive. LoadingPage holds it as its View object.
        loading.Add<LoadingPage>().View = UiImage(loading, "View", "loading_bg", false).gameObject;
        // The label goes inside View, found by name, so it shows and hides together with the view.
        UiText(loading.transform.Find("View").gameObject, "Text", "LOADING...");

        UiObj("EffectCurrency", canvas).Add<EffectCurrency>();

        // The test menu is built last because it looks up GamePage's FpsView child, which
        // BuildGamePage creates.
        BuildTestMenu(canvas);
    }

    // ---- pages ----

    static void BuildHomePage(GameObject home, DailyRewardPage daily, AchievementPage achievement, SettingPopup setting,
        GameObject rank, GameObject usa)
    {
        // Menu carries ScaleForSize1016, and IphoneXBar carries ControlUIForIphoneX. Neither
        // object gets any children here.
        var menu = UiObj("Menu", home);
        menu.Add<ScaleForSize1016>();
        UiObj("IphoneXBar", home).Add<ControlUIForIphoneX>();

        // Each listener is a method of a page component that BuildUI has already attached.
        UiButton(home, "ButtonPlay", "PLAY", UI.SelectLevelPage.ShowPage);
        UiButton(home, "ButtonBoss", "BOSS", UI.SelectLevelBossPage.ShowPage);
        UiButton(home, "ButtonShop", "SHOP", UI.ShopPage.ShowPage);
        UiButton(home, "ButtonCoinShop", "STORE", UI.CoinShopPage.ShowPage);
        var dailyButton = UiButton(home, "ButtonDaily", "DAILY", daily.ShowPage);
        // The daily notification dot is an inactive child of the daily button. HomePage holds it
        // as NotifiDaily.
        UI.HomePage.NotifiDaily = UiImage(dailyButton.gameObject, "NotifiDaily", "notify", false).gameObject;
        UiButton(home, "ButtonSetting", "SETTING", setting.ShowPage);
        UiButton(home, "ButtonAchievement", "QUEST", achievement.ShowPage);
        // The rank and USA objects have no page component, so their buttons only activate them.
        UiButton(home, "ButtonRank", "RANK", () => rank.SetActive(true));

        var usaButton = UiButton(home, "ButtonUSA", "USA", () => usa.SetActive(true));
        // The USA countdown sits under the USA button. Its Text and LocalCountDown live on the
        // same object and are handed to CountDownUSDependence.
        var countDown = UiObj("CountDownUSA", usaButton.gameObject);
        var usaCountDown = countDown.Add<CountDownUSDependence>();
        usaCountDown.TxtShow = countDown.Add<Text>();
        usaCountDown.Local = countDown.Add<LocalCountDown>();
    }

    static void BuildTopBar(GameObject topBar)
    {
        // Each currency text starts at "0".
        UI.TopBar.TxtGold = UiText(topBar, "TxtGold", "0");
        UI.TopBar.TxtGem = UiText(topBar, "TxtGem", "0");
        UI.TopBar.TxtFuel = UiText(topBar, "TxtFuel", "0");
        var coinShop = UI.CoinShopPage;
        // Two listeners are added in this order: ShowPage opens the currency shop, then the tab
        // method selects the tab. ButtonGem therefore opens the shop on the gem tab.
        UiButton(topBar, "ButtonGold", null, coinShop.ShowPage, coinShop.CoinTabClicked);
        UiButton(topBar, "ButtonGem", null, coinShop.ShowPage, coinShop.GemTabClicked);
        UiButton(topBar, "ButtonFuel", null, coinShop.ShowPage, coinShop.FuleTabClicked);
    }

    static void BuildSelectLevelPages(GameObject selectLevel, GameObject selectBoss)
    {
        // The level map scrolls over a tiled background (SelectLevelPageBg).
        var bg = UiImage(selectLevel, "Bg", "level_map_bg");
        // The background image gets its own new material named "level_map_bg". SelectLevelPageBg
        // receives this image together with the ScrollRect.
        bg.material = new Material { name = "level_map_bg" };
        var scroll = UiObj("Scroll", selectLevel);
        var scrollRect = scroll.Add<ScrollRect>();
        var content = UiObj("Content", scroll);
        // The cast works because UiObj gave Content a RectTransform.
        scrollRect.content = (RectTransform)content.transform;
        selectLevel.Add<SelectLevelPageBg>().Set("_scrollRect", scrollRect).Set("_bg", bg);
        var page = UI.SelectLevelPage;
        // One button is made per level. For i = 0 this gives object "Level1" with label "1", which
        // calls SelectLevel(0).
        for (int i = 0; i < Config.NumLevelOfGame; i++)
        {
            // The loop value is copied so each lambda keeps its own index. Capturing i directly
            // would give every button the value i has after the loop ends.
            int index = i;
            var level = UiButton(content, "Level" + (i + 1), (i + 1).ToString(), () => page.SelectLevel(index));
            // Each level button gets a LevelItemUI whose Lock is an inactive "Lock" image on that
            // same button.
            level.gameObject.Add<LevelItemUI>().Lock = UiImage(level.gameObject, "Lock", "lock", false).gameObject;
        }
        UiButton(selectLevel, "ButtonEndless", "ENDLESS", page.SelectEndless);
        UiButton(selectLevel, "ButtonBack", null, page.HidePage);

        var bossPage = UI.SelectLevelBossPage;
        // Boss buttons follow the same pattern. For i = 0 the object is "Boss1" with label "BOSS
        // 1", and it calls SelectBoss(0).
        for (int i = 0; i < Config.NumBossOffGame; i++)
        {
            int index = i;
            var boss = UiButton(selectBoss, "Boss" + (i + 1), "BOSS " + (i + 1), () => bossPage.SelectBoss(index));
            boss.gameObject.Add<LevelItemUI>().Lock = UiImage(boss.gameObject, "Lock", "lock", false).gameObject;
        }
        UiButton(selectBoss, "ButtonBack", null, bossPage.HidePage);
    }

    // The start page: the start items (ItemPage, PopupBuyItem), the ship and drone choice (PopupDroidOrShip)
    // and the fight's power (CombatPowerAnnoune), whose start button starts the game.
    static void BuildStartPage(GameObject start)
    {
        var page = UI.StartPage;

        var itemPageGo = UiObj("ItemPage", start);
        // ItemPage is stored on StartPage and also kept as a local for the item listeners below.
        var itemPage = page.ItemPage = itemPageGo.Add<ItemPage>();
        var items = Data.StartItemData.Items;
        // Both arrays are sized to the start-item data, so NumberItems[i] and Selected[i] belong
        // to Items[i] and to button "Item" + i.
        itemPage.NumberItems = new Text[items.Count];
        itemPage.Selected = new GameObject[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            int index = i;
            var item = UiButton(itemPageGo, "Item" + i, null, () => itemPage.ItemClicked(index));
            // The icon sprite takes the item's own Icon name when one is set. Otherwise it falls
            // back to "item" + i, so an item 2 with no icon uses "item2".
            UiImage(item.gameObject, "Icon", items[i].Icon ? items[i].Icon.name : "item" + i);
            itemPage.NumberItems[i] = UiText(item.gameObject, "Number", "0");
            itemPage.Selected[i] = UiImage(item.gameObject, "Selected", "item_selected", false).gameObject;
        }

        var buy = UiObj("PopupBuyItem", start, false);
        var popupBuy = itemPage.PopupBuyItem = buy.Add<PopupBuyItem>();
        popupBuy.Main = UiImage(buy, "Main", "item");
        popupBuy.MainName = UiText(buy, "MainName");
        popupBuy.Description = UiText(buy, "Description");
        // One buy row is made for the largest Cost count of any item. Costs with 2, 3 and 1
        // entries give BuyItem1..BuyItem3. On an empty item list, LINQ's Max throws
        // InvalidOperationException.
        int packs = items.Max(item => item.Cost.Count);
        popupBuy.BuyItems = new BuyItemStartGameUI[packs];
        for (int i = 0; i < packs; i++)
        {
            var pack = UiObj("BuyItem" + (i + 1), buy);
            var ui = popupBuy.BuyItems[i] = pack.Add<BuyItemStartGameUI>();
            ui.Icon = UiImage(pack, "Icon", "item");
            ui.Description = UiText(pack, "Description");
            ui.SubDescription = UiText(pack, "SubDescription");
            ui.BtnBuy = UiButton(pack, "ButtonBuy", null);
            ui.Cost = UiText(ui.BtnBuy.gameObject, "Cost");
        }
        // Closing the buy popup only deactivates its object.
        UiButton(buy, "ButtonClose", null, () => buy.SetActive(false));

        // Ship or drone choice: five items in the list (the first is the template for more).
        var back = UiButton(start, "ButtonBack", null, page.HidePage).gameObject;
        var choose = UiObj("PopupDroidOrShip", start, false);
        var chooser = choose.Add<PopupDroidOrShip>();
        var title = UiText(choose, "Title");
        var chooseContent = UiObj("Content", choose);
        var list = new List<DroidShipUI>();
        // The chooser always gets exactly five items, each with an icon, five hidden stars, a
        // hidden lock and a level text.
        for (int i = 0; i < 5; i++)
        {
            var item = UiButton(chooseContent, "Item" + (i + 1), null).gameObject;
            var ui = item.Add<DroidShipUI>();
            ui.Icon = UiImage(item, "Icon", "ship");
            ui.Stars = UiStars(item, 5).transform;
            ui.Lock = UiImage(item, "Lock", "lock", false).gameObject;
            ui.TxtLevel = UiText(item, "TxtLevel");
            list.Add(ui);
        }
        var bound = UiImage(choose, "BoundSelect", "bound_select", false).transform;
        // The chooser receives the back button, the first item as _droidShip, the content
        // transform, the whole item list, the title and the hidden selection bound.
        chooser.Set("ButtonBack", back).Set("_droidShip", list[0]).Set("_content", chooseContent.transform)
            .Set("_listObject", list).Set("_mainText", title).Set("_boundSelect", bound);
        // Closing the chooser hides it and brings back the start page's back button.
        UiButton(choose, "ButtonClose", null, () => choose.SetActive(false), () => back.SetActive(true));
        // The listeners run in the order added: show the popup, fill it with ships (true) or
        // drones (false), then hide the back button. ButtonDrone below differs only in passing
        // false.
        UiButton(start, "ButtonShip", "SHIP", () => choose.SetActive(true), () => chooser.FillDataShip(true), () => back.SetActive(false));
        UiButton(start, "ButtonDrone", "DRONE", () => choose.SetActive(true), () => chooser.FillDataShip(false), () => back.SetActive(false));

        // The power popup starts inactive. Its START button first calls Combat.StartGame and then
        // hides the popup.
        var power = UiObj("CombatPowerAnnoune", start, false);
        Combat = power.Add<CombatPowerAnnoune>();
        Combat.EnemyPower = UiText(power, "EnemyPower");
        Combat.PlayerPower = UiText(power, "PlayerPower");
        UiButton(power, "ButtonStart", "START", Combat.StartGame, () => power.SetActive(false));
        UiButton(power, "ButtonClose", null, () => power.SetActive(false));
        // StartPage holds the same CombatPowerAnnoune that the static Combat field holds.
        page.CombatPowerAnnoune = Combat;
        UiButton(start, "ButtonPlay", "PLAY", page.ButtonPlay);
    }

    static void BuildGamePage(GameObject game)
    {
        var page = UI.GamePage;
        var waveView = UiObj("WaveView", game);
        // WaveView carries an Animator, which GamePage holds as WaveViewAnim, and it has the wave
        // text as a child.
        page.WaveViewAnim = waveView.Add<Animator>();
        page.TxtWave = UiText(waveView, "TxtWave");
        // The score text starts as six zeros.
        page.TxtScore = UiText(game, "TxtScore", "000000");

        var bullet = UiObj("BulletLevelView", game);
        page.BulletLevelView = bullet.Add<PlayerBulletLevelView>();
        page.BulletLevelView.TxtLevel = UiText(bullet, "TxtLevel");

        // The boss HP bar starts hidden. Its Progress image is the fill that BossHpBar holds.
        var hp = UiObj("BossHpBar", game, false);
        page.BossHpBar = hp.Add<BossHpBar>();
        page.BossHpBar.Progress = UiImage(hp, "Progress", "boss_hp");

        var bomb = UiButton(game, "ButtonBomb", null, page.ButtonBomb);
        // BombBound is the bomb button's own Image, the one UiButton added. The icon, cooldown
        // image and count are its children.
        page.BombBound = bomb.GetComponent<Image>();
        page.BombIcon = UiImage(bomb.gameObject, "BombIcon", "item_bomb");
        page.ImgColddown = UiImage(bomb.gameObject, "ImgColddown", "bomb_cooldown");
        page.NumberBomb = UiText(bomb.gameObject, "NumberBomb", "0");
        UiButton(game, "ButtonPause", null, page.ButtonPauseClick);

        // The test menu's fps view (TestMenu.FpsView) shows over the game, with the ship's speed.
        var fps = UiObj("FpsView", game, false);
        // The FPS text sits on the FpsView object itself and is handed to ViewFps.
        fps.Add<ViewFps>().Set("_txtFps", fps.Add<Text>());
        var speed = UiObj("PlayerSpeed", fps);
        // The speed Text is added before ViewPlayerSpeed on the same object.
        speed.Add<Text>();
        speed.Add<ViewPlayerSpeed>();
    }

    // The popups over the game: the result, pause and revive.
    static void BuildPopupPage(GameObject popup)
    {
        var page = UI.PopupPage;

        // Each popup object starts inactive under PopupPage, and its component is stored on the
        // page.
        var winGo = UiObj("PopupWinGame", popup, false);
        var win = page.WinGame = winGo.Add<PopupWinGame>();
        win.Mode = UiText(winGo, "Mode");
        win.Level = UiText(winGo, "Level");
        win.NumberScore = UiText(winGo, "NumberScore");
        win.HighestScore = UiText(winGo, "HighestScore");
        // HighestWaveShow is a plain container object that holds the HighestWave text.
        // PopupWinGame keeps a reference to the container and to the text separately.
        win.HighestWaveShow = UiObj("HighestWaveShow", winGo);
        win.HighestWave = UiText(win.HighestWaveShow, "HighestWave");
        win.Coin = UiText(winGo, "Coin");
        win.CoinUp = UiText(winGo, "CoinUp");
        var video = UiButton(winGo, "ButtonVideo", "x2", win.ButtonVideoDoubleCoin);
        // The video button carries a _2dxFX_ColorChange, which PopupWinGame holds as BtnVideo,
        // plus an EfxDoubleCoin image child.
        win.BtnVideo = video.gameObject.Add<_2dxFX_ColorChange>();
        win.EfxDoubleCoin = UiImage(video.gameObject, "EfxDoubleCoin", "efx_double_coin").gameObject;
        // BtnNext is stored as its GameObject, not as the Button.
        win.BtnNext = UiButton(winGo, "ButtonNext", "NEXT", page.ButtonNext).gameObject;
        UiButton(winGo, "ButtonMap", "MAP", page.BackToMap);

        var pauseGo = UiObj("PopupPause", popup, false);
        page.Pause = pauseGo.Add<PopupPause>();
        UiButton(pauseGo, "ButtonResume", "RESUME", page.ButtonResume);
        // The map button is kept so PopupPause can receive it as _btnMap.
        var map = UiButton(pauseGo, "ButtonMap", "MAP", page.BackToMap);
        // Replay: leave the game and start the same level again from the power popup.
        var replay = UiButton(pauseGo, "ButtonReplay", "REPLAY", page.ButtonResume, () => Game.StopGame(), Combat.StartGame);
        // PopupPause gets the map and replay buttons as GameObjects.
        page.Pause.Set("_btnMap", map.gameObject).Set("_btnReplay", replay.gameObject);

        var reviveGo = UiObj("RevicePopup", popup, false);
        page.Revive = reviveGo.Add<RevicePopup>();
        UiButton(reviveGo, "ButtonRevive", "REVIVE", page.ButtonRevive);
        UiButton(reviveGo, "ButtonGiveUp", "GIVE UP", page.ButtonGiveUp);
    }

    static void BuildShopPage(GameObject shop)
    {
        var page = UI.ShopPage;
        page.TxtName = UiText(shop, "TxtName");
        page.TxtDescription = UiText(shop, "TxtDescription");
        page.TxtPower = UiText(shop, "TxtPower");
        // The shop's selection marker is an inactive image. ShopPage holds only its transform.
        page.Selected = UiImage(shop, "Selected", "shop_selected", false).transform;

        var aircrafts = UiObj("Aircrafts", shop);
        page.Aircrafts = new List<AircraftItemShopUi>();
        // One Aircraft button is made per ship in the upgrade data, so page.Aircrafts[i] matches
        // Ships[i].
        for (int i = 0; i < Data.ShipsUpgradeData.Ships.Count; i++)
        {
            var item = UiButton(aircrafts, "Aircraft" + (i + 1), null).gameObject;
            var ui = item.Add<AircraftItemShopUi>();
            UiImage(item, "Icon", "ship");
            // Each shop item gets a single hidden star, unlike the chooser's five.
            UiStars(item, 1);
            ui.TextLevel = UiText(item, "TextLevel");
            ui.ColorChange = item.Add<_2dxFX_ColorChange>();
            page.Aircrafts.Add(ui);
        }

        var drones = UiObj("Drones", shop);
        page.Drones = new List<DroneItemShopUi>();
        // Drones follow the same pattern, one button per entry of DronesUpgradeData.Drones, in
        // data order.
        for (int i = 0; i < Data.DronesUpgradeData.Drones.Count; i++)
        {
            var item = UiButton(drones, "Drone" + (i + 1), null).gameObject;
            var ui = item.Add<DroneItemShopUi>();
            UiImage(item, "Icon", "drone");
            UiStars(item, 1);
            ui.TextLevel = UiText(item, "TextLevel");
            ui.ColorChange = item.Add<_2dxFX_ColorChange>();
            page.Drones.Add(ui);
        }
        UiButton(shop, "ButtonBack", null, page.HidePage);
    }

    // The currency shop: three tabs, the special pack of the tab, and a group per currency whose first
    // ShopCoinItem (ItemPrefab) the group copies for every further entry of ShopCoinData.
    static void BuildCoinShopPage(GameObject coinShop)
    {
        var page = UI.CoinShopPage;
        // These are the tab sprites and the light sprite. Every sprite comes from Blank under a
        // name.
        page.LightSprite = Blank("shop_light");
        page.CoinTab = UiTab(coinShop, "TabCoin", "COIN", page.CoinTabClicked);
        page.GemTab = UiTab(coinShop, "TabGem", "GEM", page.GemTabClicked);
        page.FuleTab = UiTab(coinShop, "TabFuel", "FUEL", page.FuleTabClicked);

        var pack = UiObj("SpecialPack", coinShop);
        page.PackShow = pack.Add<SpecialPackCoinShop>();
        page.PackShow.Blank = Blank("blank");
        // The sale badge holds the SaleNumber text, and the badge itself is passed on as _sale.
        var sale = UiImage(pack, "Sale", "sale").gameObject;
        page.PackShow.Set("_main", UiImage(pack, "Main", "pack"))
            .Set("_oldPrice", UiText(pack, "OldPrice"))
            .Set("_newPrice", UiText(pack, "NewPrice"))
            .Set("_saleNumber", UiText(sale, "SaleNumber"))
            .Set("_sale", sale)
            .Set("_gem", UiImage(pack, "Gem", "icon_gem").gameObject)
            .Set("_buy", UiButton(pack, "ButtonBuy", null));

        // Each currency group is made the same way and differs only in its component type and its
        // TypeReward.
        page.CoinShopGroup = UiShopGroup<CoinShopGroup>(coinShop, "CoinShopGroup", TypeReward.Coin);
        page.GemShopGroup = UiShopGroup<GemShopGroup>(coinShop, "GemShopGroup", TypeReward.Gem);
        page.FuleShopGroup = UiShopGroup<FuleShopGroup>(coinShop, "FuleShopGroup", TypeReward.Fuel);
        UiButton(coinShop, "ButtonClose", null, page.HidePage);
    }

    static TabScript UiTab(GameObject parent, string name, string label, UnityAction onClick)
    {
        // A tab is a labelled button that calls the given action. Its TabScript swaps the button's
        // own Image between the selected and deselected sprites.
        var button = UiButton(parent, name, label, onClick);
        var tab = button.gameObject.Add<TabScript>();
        tab.Set("_bg", button.GetComponent<Image>())
            .Set("_selectedSprite", Blank("tab_selected"))
            .Set("_deselectedSprite", Blank("tab_deselected"));
        return tab;
    }

    /// <summary>
    /// T can be any ShopGroupBase. The group component sits on the named object, and its single
    /// template item goes into the scroll's content.
    /// </summary>
    static T UiShopGroup<T>(GameObject parent, string name, TypeReward type) where T : ShopGroupBase
    {
        var groupGo = UiObj(name, parent);
        var group = groupGo.Add<T>();
        var content = UiScroll(groupGo, "Scroll");

        // The fields ShopCoinItem.Init (the editor's context menu) finds.
        var itemGo = UiObj("Item", content);
        var item = itemGo.Add<ShopCoinItem>();
        // The item's _type is set from the group's TypeReward, so the coin, gem and fuel templates
        // differ only here.
        item.Set("_type", type);
        item.Icon = UiImage(itemGo, "Icon", "shop_item");
        item.TextContent = UiText(itemGo, "Text");
        // BtnBuy gets no listener here. Its "Bound" child holds the price text, the currency icon
        // and the camera icon.
        item.btnBuy = UiButton(itemGo, "BtnBuy", null);
        var bound = UiObj("Bound", item.btnBuy.gameObject);
        item.TextPrice = UiText(bound, "Text");
        item.CurrencyIcon = UiImage(bound, "ImgCurrency", "icon_gem").gameObject;
        item.WatchVideoIcon = UiImage(bound, "IconCamera", "icon_camera").gameObject;
        item.TxtSub = UiText(itemGo, "TxtSub");
        // ItemPrefab is the live Item object inside this group's content. It is not a separate
        // asset.
        group.Set("ItemPrefab", itemGo);
        return group;
    }

    // 28 days: the template day (the first child of Days) is copied 27 times by the page.
    static void BuildDailyRewardPage(GameObject daily, DailyRewardPage page)
    {
        // These four frames, plus SpecialColor, are what DailyRewardPage gets to tell normal days
        // from special days and selected days from unselected ones.
        page.NormalFrame = Blank("frame_normal");
        page.NormalSelectFrame = Blank("frame_normal_select");
        page.SpecialFrame = Blank("frame_special");
        page.SpecialSelectFrame = Blank("frame_special_select");
        // SpecialColor is set as RGBA (1, 0.85, 0.2, 1).
        page.SpecialColor = new Color(1f, 0.85f, 0.2f, 1f);

        var panel = UiObj("Panel", daily);
        panel.Add<ScaleForSize1016>();
        var days = UiObj("Days", panel);
        // A GridLayoutGroup on Days lays out the template day and its copies.
        days.Add<GridLayoutGroup>();
        var day = UiObj("DayItem", days);
        UiText(day, "Day");
        UiText(day, "Value");
        UiImage(day, "Icon", "reward");
        UiImage(day, "Frame", "frame_normal");
        // The Claimed mark starts hidden on the template day.
        UiImage(day, "Claimed", "claimed", false);
        UiImage(day, "Effect", "effect");

        // _prefab is the in-scene DayItem. The claim button is made without a listener and handed
        // to the page as _buttonClaim.
        page.Set("_prefab", day).Set("_buttonClaim", UiButton(daily, "ButtonClaim", "CLAIM"));
        UiButton(daily, "ButtonClose", null, page.HidePage);
    }

    // Missions and achievements, one list each; every entry is in the list from the start (the prefab
    // makes more if the data grows).
    static void BuildAchievementPage(GameObject achievement, AchievementPage page)
    {
        // UiScroll returns the Content object, so the controller component is added to the content
        // rather than to the scroll.
        var missionContent = UiScroll(achievement, "MissionScroll");
        var missions = missionContent.Add<MissionUIController>();
        // The prefab item is built with a null parent, which makes UiMissionItem use UiRoot. The
        // result is passed to Prefab, and the MissionUI is read back from what Prefab returns.
        missions.UIPrefabs = Prefab(UiMissionItem("MissionUI", null).gameObject).GetComponent<MissionUI>();
        // Enumerable.Range(1, count) numbers the items from 1. Three missions give
        // Mission1..Mission3, and a count of 0 gives an empty list.
        missions.AllMission = Enumerable.Range(1, Quests.MissionData.Infos.Count)
            .Select(i => UiMissionItem("Mission" + i, missionContent)).ToList();

        var achieveContent = UiScroll(achievement, "AchievementScroll");
        var achieves = achieveContent.Add<AchievementUIController>();
        // Achievements repeat the mission pattern: a root-level prefab plus one in-scene item per
        // entry of AchievementData.Infos.
        achieves.UIPrefabs = Prefab(UiAchievementItem("AchievementUI", null).gameObject).GetComponent<AchievementUI>();
        achieves.AllAchieves = Enumerable.Range(1, Quests.AchievementData.Infos.Count)
            .Select(i => UiAchievementItem("Achievement" + i, achieveContent)).ToList();

        UiButton(achievement, "ButtonClose", null, page.HidePage);
    }

    // A scroll view (ScrollRect, TurnStateScroll) with its "Content" (VerticalLayoutGroup); returns the content.
    static GameObject UiScroll(GameObject parent, string name)
    {
        var scroll = UiObj(name, parent);
        var content = UiObj("Content", scroll);
        // The content stacks its entries vertically with 10 units of spacing.
        content.Add<VerticalLayoutGroup>().spacing = 10;
        // ScrollRect.content needs a RectTransform, which UiObj has already given Content.
        scroll.Add<ScrollRect>().content = (RectTransform)content.transform;
        scroll.Add<TurnStateScroll>();
        return content;
    }

    static MissionUI UiMissionItem(string name, GameObject parent)
    {
        // A null parent makes a parentless root object through UiRoot, used for the prefab.
        // Otherwise the item is a named child of the list.
        var go = parent != null ? UiObj(name, parent) : UiRoot(name);
        var ui = go.Add<MissionUI>();
        ui.IconReward = UiImage(go, "IconReward", "icon_gold");
        ui.ProgressBar = UiImage(go, "ProgressBar", "progress");
        ui.NameAchieve = UiText(go, "NameAchieve");
        ui.ProgressNumber = UiText(go, "ProgressNumber");
        ui.NumberReward = UiText(go, "NumberReward");
        ui.Claim = UiButton(go, "Claim", "CLAIM");
        // The claim button carries a _2dxFX_ColorChange, held as ColorButton.
        ui.ColorButton = ui.Claim.gameObject.Add<_2dxFX_ColorChange>();
        return ui;
    }

    static AchievementUI UiAchievementItem(string name, GameObject parent)
    {
        var go = parent != null ? UiObj(name, parent) : UiRoot(name);
        var ui = go.Add<AchievementUI>();
        ui.IconReward = UiImage(go, "IconReward", "icon_gold");
        ui.ProgressBar = UiImage(go, "ProgressBar", "progress");
        ui.NameAchieve = UiText(go, "NameAchieve");
        ui.ProgressNumber = UiText(go, "ProgressNumber");
        ui.NumberReward = UiText(go, "NumberReward");
        ui.Claim = UiButton(go, "Claim", "CLAIM");
        ui.ColorButton = ui.Claim.gameObject.Add<_2dxFX_ColorChange>();
        // Achievement items also carry the three reward sprites, unlike mission items.
        ui.Gold = Blank("icon_gold");
        ui.Gem = Blank("icon_gem");
        ui.Feul = Blank("icon_fuel");
        return ui;
    }

    static void BuildSettingPopup(GameObject setting, SettingPopup popup)
    {
        // The music and sound buttons get no listener here. Each has an Icon child and a script
        // given its on and off sprites.
        var music = UiButton(setting, "ButtonMusic", null).gameObject;
        UiImage(music, "Icon", "music_on");
        music.Add<ButtonMusic>().Set("_on", Blank("music_on")).Set("_off", Blank("music_off"));
        var sound = UiButton(setting, "ButtonSound", null).gameObject;
        UiImage(sound, "Icon", "sound_on");
        sound.Add<ButtonSound>().Set("_on", Blank("sound_on")).Set("_off", Blank("sound_off"));

        // The move modes: child 0 of each is its check mark.
        var center = UiButton(setting, "ButtonCenter", null).gameObject;
        UiImage(center, "Check", "check");
        // Both move-mode buttons share ButtonMoveMode and differ only in _buttonType.
        center.Add<ButtonMoveMode>().Set("_buttonType", ButtonMoveModeType.Center);
        var offset = UiButton(setting, "ButtonOffset", null).gameObject;
        UiImage(offset, "Check", "check");
        offset.Add<ButtonMoveMode>().Set("_buttonType", ButtonMoveModeType.Offset);

        var removeAds = UiButton(setting, "ButtonRemoveAds", "REMOVE ADS", popup.ButtonRemoveAdsClicked);
        // The remove-ads button's _2dxFX_ColorChange is handed to SettingPopup as _settingButton.
        popup.Set("_settingButton", removeAds.gameObject.Add<_2dxFX_ColorChange>());
        UiButton(setting, "ButtonRestore", "RESTORE PURCHASES", popup.ButtonRestorePurchaseClicked);
        UiButton(setting, "ButtonRate", "RATE", popup.ButtonRateClicked);
        UiButton(setting, "ButtonBackup", "BACKUP", popup.BackupData);
        UiButton(setting, "ButtonRestoreData", "RESTORE", popup.RestoreData);
        // These three buttons have no label, so UiButton adds no Text child.
        UiButton(setting, "ButtonAchievement", null, popup.ButtonAchievementClicked);
        UiButton(setting, "ButtonLeaderBoard", null, popup.ButtonLeaderBoardClicked);
        UiButton(setting, "ButtonLoginFacebook", null, popup.ButtonLoginFacebookClicked);
        UiButton(setting, "ButtonClose", null, popup.ButtonCloseClicked);
    }

    // The rank popup (player's rank and progress, this rank's and the next rank's bonuses, the strongest
    // ship) and the list of every rank.
    static void BuildRankPopups(GameObject rank, GameObject rankDescription)
    {
        // PlayerInfoRank gets its texts and images through a chain of Set calls. The name text
        // starts as "PLAYER".
        var info = UiObj("PlayerInfoRank", rank);
        info.Add<PlayerInfoRank>()
            .Set("_name", UiText(info, "Name", "PLAYER"))
            .Set("_rank", UiText(info, "Rank"))
            .Set("_level", UiText(info, "Level"))
            .Set("_textProgress", UiText(info, "TextProgress"))
            .Set("_currentRank", UiImage(info, "CurrentRank", "rank"))
            .Set("_nextRank", UiImage(info, "NextRank", "rank"))
            .Set("_currentProgress", UiImage(info, "CurrentProgress", "progress"));

        var update = UiObj("InfoRankUpdate", rank);
        // InfoRankUpdate gets two separate bonus blocks, "Current" and "Next", each built by
        // UiBonuses.
        update.Add<InfoRankUpdate>()
            .Set("_current", UiBonuses(update, "Current"))
            .Set("_next", UiBonuses(update, "Next"));

        var aircraft = UiObj("AircraftUpdateRank", rank);
        aircraft.Add<AircraftUpdateRank>()
            .Set("_aircraftShip", UiImage(aircraft, "AircraftShip", "ship"))
            .Set("_aircraftName", UiText(aircraft, "AircraftName"))
            .Set("_power", UiText(aircraft, "Power"))
            .Set("_winrate", UiText(aircraft, "Winrate"))
            .Set("_level", UiText(aircraft, "Level"));

        // The rank popup's buttons only toggle objects: one activates the description popup, the
        // other deactivates the rank popup.
        UiButton(rank, "ButtonDescription", "RANKS", () => rankDescription.SetActive(true));
        UiButton(rank, "ButtonClose", null, () => rank.SetActive(false));

        var content = UiObj("Content", rankDescription);
        var vertical = content.Add<VerticalLayoutGroup>();
        // There is a single RankDescription template under the vertical layout.
        // RankDescriptionPopup receives it, the layout and a hidden bound.
        var item = UiObj("RankDescription", content);
        var description = item.Add<RankDescription>()
            .Set("_icon", UiImage(item, "Icon", "rank"))
            .Set("_rankName", UiText(item, "RankName"))
            .Set("_description", UiText(item, "Description"));
        rankDescription.Add<RankDescriptionPopup>()
            .Set("_rankdes", description)
            .Set("_vertical", vertical)
            .Set("_bound", UiImage(rankDescription, "Bound", "rank_bound", false).transform);
        UiButton(rankDescription, "ButtonClose", null, () => rankDescription.SetActive(false));
    }

    // A ControllerBonus with its five BonusRankColor lines ("Bonus" text and "Image" each); the last three
    // keep their fixed text (the code only dims or lights them).
    static ControllerBonus UiBonuses(GameObject parent, string name)
    {
        var go = UiObj(name, parent);
        var bonus = go.Add<ControllerBonus>();
        // Only three of the five lines have fixed labels. _purchase and _discount are not keys
        // here.
        var labels = new Dictionary<string, string> { { "_spin", "Increase spine reward and change" },
            { "_coinReward", "Double coin from quest" }, { "_coinIncome", "Increase 1,5 time coin income" } };
        // The five lines are built in this fixed order, and each field name also names its line's
        // object.
        foreach (var line in new[] { "_purchase", "_discount", "_spin", "_coinReward", "_coinIncome" })
        {
            // The object name drops the leading underscore, so "_coinIncome" becomes "coinIncome".
            var lineGo = UiObj(line.TrimStart('_'), go);
            var color = lineGo.Add<BonusRankColor>()
                .Set("_content", UiText(lineGo, "Bonus", labels.GetValueOrDefault(line, "")))
                .Set("_imgBonus", UiImage(lineGo, "Image", "bonus"));
            // The same string that named the object is the name handed to Set on the
            // ControllerBonus.
            bonus.Set(line, color);
        }
        return bonus;
    }

    // The USA special: the quest that unlocks the USA ship (ship 5) by finishing every level or owning the
    // USA drones (4 and 5), and the USA packs.
    static void BuildUSAPage(GameObject usa)
    {
        var questGo = UiObj("USAQuestProgress", usa);
        var quest = questGo.Add<USAQuestProgress>();
        // The two quest buttons call the quest's own methods. Their Images are then handed over as
        // _buttonQuestProgeress and _buttonBuyItem.
        var byLevel = UiButton(questGo, "ButtonGetByLevel", null, quest.ButtonGetItemByPassLevel);
        var byDrone = UiButton(questGo, "ButtonGetByDrone", null, quest.ButtonGetItemByBuyItem);
        var drones = UiObj("Drones", questGo);
        // Two drone icons are made, each with a Check child, and passed on as the _iconDrone
        // array.
        var droneIcons = new Image[2];
        for (int i = 0; i < droneIcons.Length; i++)
        {
            droneIcons[i] = UiImage(drones, "Drone" + (i + 1), "drone");
            UiImage(droneIcons[i].gameObject, "Check", "check");
        }
        // _levelGet is the level count from Config. _droneUnlock and _shipGet are given as the
        // numbers 3, 4 and 4.
        quest.Set("_currentProgress", UiImage(questGo, "CurrentProgress", "progress"))
            .Set("_buttonQuestProgeress", byLevel.GetComponent<Image>())
            .Set("_buttonBuyItem", byDrone.GetComponent<Image>())
            .Set("_txtProgress", UiText(questGo, "TxtProgress"))
            .Set("_iconDrone", droneIcons)
            .Set("_colorButton", questGo.Add<_2dxFX_ColorChange>())
            .Set("_item", UiSpecialItem(questGo, "SpecialItem"))
            .Set("_lock", Blank("usa_lock"))
            .Set("_unLock", Blank("usa_unlock"))
            .Set("_darkColor", new Color(0.3f, 0.3f, 0.3f, 1f))
            .Set("_levelGet", Config.NumLevelOfGame)
            .Set("_droneUnlock", new[] { 3, 4 })
            .Set("_shipGet", 4);

        var packGo = UiObj("USASpecialPackage", usa);
        var package = packGo.Add<USASpecialPackage>();
        package.Items = Enumerable.Range(1, Data.SpecialData.SpeciallUSA.Count)
            .Select(i => UiSpecialItem(packGo, "Item" + i)).ToArray();
        // The USA page's close button only deactivates the page object.
        UiButton(usa, "ButtonClose", null, () => usa.SetActive(false));
    }

    static SpecialItemUSAItem UiSpecialItem(GameObject parent, string name)
    {
        var go = UiObj(name, parent);
        var item = go.Add<SpecialItemUSAItem>();
        item.Icon = UiImage(go, "Icon", "pack");
        item.TxtContent = UiText(go, "TxtContent");
        item.TxtPrice = UiText(go, "TxtPrice");
        return item;
    }

    static void BuildAnnounce(GameObject announce)
    {
        // The reward content starts inactive under the active PopupAnnounce object.
        var go = UiObj("GetRewardAnnounce", announce, false);
        var reward = UI.Announce.RewardAnnounce = go.Add<GetRewardAnnounce>();
        reward.MainAnnounce = UiText(go, "MainAnnounce");
        reward.BoundImage = UiImage(go, "BoundImage", "bound").gameObject;
        reward.MainObject = UiImage(reward.BoundImage, "MainObject", "reward");
        reward.TextInformation = UiText(go, "TextInformation");
        reward.Number = UiText(go, "Number");
        // ShopButton is made without a listener.
        reward.ShopButton = UiButton(go, "ShopButton", "SHOP");
        // The exit and back buttons both call OnBackButtonClicked. They are stored as GameObjects,
        // while ShopButton is stored as a Button.
        reward.ExitButton = UiButton(go, "ExitButton", null, UI.Announce.OnBackButtonClicked).gameObject;
        reward.BackButton = UiButton(go, "BackButton", "OK", UI.Announce.OnBackButtonClicked).gameObject;
    }

    // The test menu: a long touch on its corner button opens the code popup; the tester's buttons sit in
    // TestGroup (shown by that button once the debug code was entered).
    static void BuildTestMenu(GameObject canvas)
    {
        var go = UiObj("TestMenu", canvas);
        var menu = go.Add<TestMenu>();

        // A normal click calls ShowHideMenuTest. LongTouchShowTest on the same button is handed
        // the menu as testMenu.
        var show = UiButton(go, "ButtonShowTest", null, menu.ShowHideMenuTest);
        show.gameObject.Add<LongTouchShowTest>().Set("testMenu", menu);

        var group = UiObj("TestGroup", go, false);
        // The test group starts hidden and carries a Mask.
        group.Add<Mask>();
        menu.TestGroup = group;
        menu.TxtControlMode = UiText(group, "TxtControlMode");
        menu.CurrentTypePlay = UiText(group, "CurrentTypePlay");
        UiButton(group, "ButtonBulletLevelUp", "BULLET +", menu.ButtonBulletLevelUpClick);
        UiButton(group, "ButtonBulletLevelDown", "BULLET -", menu.ButtonBulletLevelDown);
        UiButton(group, "ButtonNextWave", "NEXT WAVE", menu.ButtonNextWaveClick);
        UiButton(group, "ButtonPreviousWave", "PREVIOUS WAVE", menu.ButtonPreviousWaveClick);
        UiButton(group, "ButtonReplayWave", "REPLAY WAVE", menu.ButtonReplayCurrentWaveClick);
        // Ship buttons are numbered from 1 but pass a zero-based index: "ButtonShip1" calls
        // ChangeShip(0). Drone buttons work the same way.
        for (int i = 0; i < Config.NumShipOfGame; i++)
        {
            int index = i;
            UiButton(group, "ButtonShip" + (i + 1), "SHIP " + (i + 1), () => menu.ChangeShip(index));
        }
        for (int i = 0; i < Config.NumDroneOfGame; i++)
        {
            int index = i;
            UiButton(group, "ButtonDrone" + (i + 1), "DRONE " + (i + 1), () => menu.ChangeDrone(index));
        }
        UiButton(group, "ButtonUnlockAllMap", "UNLOCK ALL MAP", menu.ButtonUnlockAllMap);
        UiButton(group, "ButtonStartAt1", "START AT 1", menu.ButtonStartAt1);
        UiButton(group, "ButtonFps", "FPS", menu.ButtonFpsClick);
        UiButton(group, "ButtonChangeMode", "MOVE MODE", menu.ButtonChangeModeClick);
        UiButton(group, "ButtonChangeType", "TYPE", menu.ChangeType);
        UiButton(group, "ButtonTestUSA", "USA", menu.TestUSA);
        UiButton(group, "ButtonTestIAP", "IAP", menu.TestIAP);
        UiButton(group, "ButtonShowBanner", "BANNER", menu.ShowBanner);
        UiButton(group, "ButtonReloadScene", "RELOAD", menu.ButtonReloadSceneClick);
        // Find only searches GamePage's direct children, so this depends on BuildGamePage having
        // put FpsView there. If Find returns null, reading .gameObject throws.
        menu.FpsView = UI.GamePage.transform.Find("FpsView").gameObject;

        var popup = UiObj("PopupCodeTest", go, false);
        var code = popup.Add<PopupCodeTest>();
        // The one InputField is shared: PopupCodeTest holds it as field, and TestMenu holds it as
        // InputField.
        code.field = UiObj("InputField", popup).Add<InputField>();
        menu.Popup = popup;
        menu.InputField = code.field;
        // OK runs TestMenu.CheckCode first, then PopupCodeTest.CheckCode.
        UiButton(popup, "ButtonOk", "OK", menu.CheckCode, code.CheckCode);
        UiButton(popup, "ButtonClose", null, () => popup.SetActive(false));
    }

    // ---- small tools of this part: every UI object has a RectTransform ----

    static GameObject UiObj(string name, GameObject parent, bool active = true)
    {
        // The parent and active flag go straight to Obj. The RectTransform is what the ScrollRect
        // casts elsewhere rely on.
        var go = Obj(name, parent, active);
        go.Add<RectTransform>();
        return go;
    }

    // A UI object outside the scene's hierarchy, to become a prefab.
    static GameObject UiRoot(string name)
    {
        // With no parent, the object is created as a root object.
        var go = Obj(name);
        go.Add<RectTransform>();
        return go;
    }

    static Text UiText(GameObject parent, string name, string text = "")
    {
        // The text defaults to "", so callers that pass no text get an empty label.
        var t = UiObj(name, parent).Add<Text>();
        t.text = text;
        return t;
    }

    static Image UiImage(GameObject parent, string name, string sprite, bool active = true)
    {
        // The active flag applies to the image's own object. A hidden image still gets its sprite.
        var image = UiObj(name, parent, active).Add<Image>();
        image.sprite = Blank(sprite);
        return image;
    }

    // A button (Image, Button) with an optional "Text" label and the listeners wired to it.
    static Button UiButton(GameObject parent, string name, string label, params UnityAction[] onClick)
    {
        var go = UiObj(name, parent);
        // The button's sprite is named after its lowercased object name, so "ButtonPlay" asks
        // Blank for "buttonplay".
        go.Add<Image>().sprite = Blank(name.ToLowerInvariant());
        var button = go.Add<Button>();
        // Only a null label skips the Text child. An empty string would still create one.
        if (label != null) UiText(go, "Text", label);
        // Listeners are added in argument order. A call with no actions gives a button that does
        // nothing until a script wires it.
        foreach (var action in onClick) button.onClick.AddListener(action);
        return button;
    }

    // "Stars": count star images, hidden until an item shows its stars.
    static GameObject UiStars(GameObject parent, int count)
    {
        var stars = UiObj("Stars", parent);
        // Every star has the same name, "Star", and starts inactive. A count of 0 leaves an empty
        // Stars object.
        for (int i = 0; i < count; i++) UiImage(stars, "Star", "star", false);
        return stars;
    }
}
