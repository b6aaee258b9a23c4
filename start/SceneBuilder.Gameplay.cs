/*
 * Builds the gameplay objects in code: effect, bullet, enemy, boss, rock, item and popup prefabs,
 * the enemy paths, LevelManager, the player with five ships, the drones, a scrolling background
 * and GameController. BuildGameplay runs its steps in an order the data needs. Effects are stored
 * in Config before BuildEnemyPrefabs reads them. Bullets are made before the enemies and bosses
 * that fire them. BuildPlayer comes before BuildDrones, which hands Player to DroneMovement. The
 * static fields carry the built components between steps. Each prefab gets its components and
 * private fields set through Set before it goes through Prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// The gameplay part of the scene: paths, prefabs, LevelManager, the player and its ships, the drones and
// GameController, with the child names, tags, layers and field values the scripts read. Art is blank.
public static partial class SceneBuilder
{
    /// <summary>
    /// These are filled by the build steps and read by later ones. Each Build assigns them again.
    /// </summary>
    static LevelManager Levels;
    static GameController Game;
    static PlayerController Player;
    static DroneController Drones;

    static void BuildGameplay()
    {
        BuildPaths();

        // Effect prefabs (EffectPool): AutoDestroyEffect returns a sprite effect, AutoDestroyEffect2 stops
        // a particle effect and returns it a moment later.
        var enemyDie = Enumerable.Range(1, 3).Select(i => GpEffect("EnemyDieEffect" + i, 0.5f, true)).ToList();
        // There are five bullet-hit effects, one for each player ship: BuildPlayer gives bullet i
        // the effect bulletHit[i].
        var bulletHit = Enumerable.Range(1, 5).Select(i => GpEffect("BulletHitEffect" + i, 0.3f, false)).ToList();
        var droneHit = GpEffect("DroneBulletHitEffect", 0.3f, false);
        var rockDie = GpEffect("RockDieEffect", 0.5f, true);
        var giftDie = GpEffect("GiftBoxDieEffect", 0.5f, true);
        // This must be set before BuildEnemyPrefabs, which picks Config.EnemyDieEffects[id % 3],
        // so the three entries cover indices 0 to 2.
        Config.EnemyDieEffects = enemyDie;
        Config.PlayerBulletHitEffects = bulletHit;
        Config.GetCoinEffects = GpEffect("GetCoinEffect", 0.5f, false);

        // Enemy bullets (EnemyBulletPool): they meet only the player's ship.
        var enemyBullet = GpEnemyBullet("EnemyBullet", typeof(EnemyBulletMoveDirect), 5f);
        // Every enemy bullet prefab gets a box and an EnemyBullet component, plus the move kind
        // passed in, with its speed.
        var rotateBullet = GpEnemyBullet("EnemyBulletRotate", typeof(EnemyBulletRotate), 4f);
        rotateBullet.GetComponent<EnemyBulletRotate>().Set("_speedRotate", 180f).Set("_rotateMass", 3f);
        var laserBullet = GpEnemyBullet("EnemyLaserBullet", typeof(EnemyLaserBullet), 6f);
        // The laser bullet's own LineRenderer is added and passed as _line in the same expression.
        laserBullet.GetComponent<EnemyLaserBullet>().Set("_line", laserBullet.Add<LineRenderer>()).Set("_distance", 1f);

        // Enemies get all three bullet kinds; bosses get only the plain one.
        var enemyPrefabs = BuildEnemyPrefabs(enemyBullet, rotateBullet, laserBullet);
        var bossPrefabs = BuildBossPrefabs(enemyBullet);

        // Each tuple is a name, a uniform scale and a base HP: BigRock is scaled 1.2 with base HP
        // 8. The results stay in Small, Normal, Big order for the lists below.
        var rocks = new[] { ("SmallRock", 0.5f, 2f), ("NormalRock", 0.8f, 4f), ("BigRock", 1.2f, 8f) }
            .Select(r => GpRock(r.Item1, r.Item2, r.Item3, rockDie)).ToList();

        // The coin is made first, so the gift box's _coinPrefab can point at it.
        var coin = Obj("Coin").GpLayer(LayerItem);
        GpSprite(coin, "coin");
        coin.Add<Coin>();
        Prefab(coin);

        var giftBox = Obj("GiftBox").GpLayer(LayerEnemy, GameTag.GiftBoxTag);
        GpSprite(giftBox, "gift_box");
        GpBox(giftBox, 0.8f, 0.8f);
        giftBox.Add<GiftBox>().Set("_dieEffect", giftDie).Set("_coinPrefab", coin).Set("_hp", 5f);
        Prefab(giftBox);

        // The item has two child renderers: In, which flips, and Out, which turns at speed 100.
        var item = Obj("Item").GpLayer(LayerItem, GameTag.ItemTag);
        GpBox(item, 0.6f, 0.6f);
        var itemBase = item.Add<ItemBase>();
        var itemIn = Obj("In", item);
        itemBase.InRender = GpSprite(itemIn, "item_in");
        itemIn.Add<Flip>();
        var itemOut = Obj("Out", item);
        itemBase.OutRender = GpSprite(itemOut, "item_out");
        itemOut.Add<AutoRotate>().Set("_speed", 100f);
        itemBase.MoveSpeed = 1f;
        Prefab(item);

        // The popup's TextMesh and MeshRenderer are handed to ScoreController's private fields.
        var score = Obj("ScorePopup");
        var scoreText = score.Add<TextMesh>();
        var scoreMesh = score.Add<MeshRenderer>();
        scoreMesh.sharedMaterial = GpMaterial("score_font");
        score.Add<ScoreController>().Set("_text", scoreText).Set("_mesh", scoreMesh);
        Prefab(score);

        var warningWave = Obj("WarningWave");
        GpSprite(warningWave, "warning_wave");
        warningWave.Add<DelayFade>().Set("_delayTime", 1f).Set("_fadeDuration", 0.3f);
        warningWave.Add<AutoDestroyEffect>().Set("LiveTime", 1.5f);
        Prefab(warningWave);

        // LevelManager: its transform is the centre of the enemy grid (GameConfig.GetRowCollPosition).
        var lm = Obj("LevelManager").At(0, 1.5f);
        Levels = lm.Add<LevelManager>();
        // StatusController and WarningBoss start inactive under LevelManager.
        var status = Obj("StatusController", lm, false);
        Levels.StatusController = status.Add<StatusController>();
        Levels.StatusController.TxtStatus = Obj("TxtStatus", status).Add<Text>();
        Levels.WarningBoss = Obj("WarningBoss", lm, false);
        GpSprite(Levels.WarningBoss, "warning_boss");
        // LevelManager is a root object at (0, 1.5), so this child at local (0, 7.5) sits at world
        // (0, 9).
        Levels.RockSpawnPosition = Obj("RockSpawnPosition", lm).At(0, 7.5f).transform;
        Levels.WarningWavePrefab = warningWave;
        Levels.ItemPrefab = item;
        Levels.GiftBoxPrefab = giftBox;
        Levels.ScoreSpawn = score;
        Levels.EnemyPrefabs = enemyPrefabs;
        Levels.BossPrefabs = bossPrefabs;
        // Each rock size gets a list holding its one prefab.
        Levels.SmallRock = new List<GameObject> { rocks[0] };
        Levels.NormalRock = new List<GameObject> { rocks[1] };
        Levels.BigRock = new List<GameObject> { rocks[2] };
        // Level1 to LevelN are loaded from Resources, with N = Config.NumLevelOfGame. A missing
        // asset throws in Load, and the build stops.
        Levels.Levels = Enumerable.Range(1, Config.NumLevelOfGame).Select(i => Load<LevelData>("Level" + i)).ToList();

        // DroneController is linked to the player only after both exist.
        BuildPlayer(bulletHit, droneHit);
        BuildDrones(droneHit);
        Player.DroneController = Drones;

        // The background is a root object that starts inactive.
        var bg = Obj("BgInGame", (Transform)null, false);
        var bgRender = bg.Add<MeshRenderer>();
        bgRender.sharedMaterial = GpMaterial("bg_space");
        var scroll = bg.Add<BackgoundScroll>();
        scroll.Render = bgRender;
        scroll.Speed = 0.02f;
        var clouds = Obj("Clouds");
        // There are two cloud particle systems, at (-2, 8) and (2, 8).
        var cloudSystems = new List<ParticleSystem>
        {
            Obj("Cloud1", clouds).At(-2, 8).Add<ParticleSystem>(),
            Obj("Cloud2", clouds).At(2, 8).Add<ParticleSystem>(),
        };

        var gc = Obj("GameController");
        Game = gc.Add<GameController>();
        Game.PlayerController = Player;
        Game.DroneController = Drones;
        Game.BgInGame = bg;
        Game.Cloud = cloudSystems;
        // CurDay starts as an inactive child of GameController.
        Game.CurDay = Obj("CurDay", gc, false);
    }

    // One child per path, each a DOTweenPath whose waypoints enter from above the screen (y 11, past the
    // bullets' reach) and end where the wave's enemy takes its grid cell. Levels use paths 0 to 3.
    static void BuildPaths()
    {
        var pm = Obj("PathManager");
        pm.Add<PathManager>();
        var waypoints = new[]
        {
            // 0: straight down the middle.
            new[] { new Vector3(0, 11), new Vector3(0, 8), new Vector3(0, 6.5f) },
            // 1: down the left side, curving into the middle.
            new[] { new Vector3(-3, 11), new Vector3(-3, 6), new Vector3(-1.5f, 3.5f), new Vector3(0.5f, 3.5f), new Vector3(1.5f, 5.5f) },
            // 2: down the left edge, across the screen and back up.
            new[] { new Vector3(-4, 11), new Vector3(-4, 4), new Vector3(-2, 2.5f), new Vector3(2, 2.5f), new Vector3(4, 4), new Vector3(2, 6) },
            // 3: down the right side, a loop through the middle.
            new[] { new Vector3(3, 11), new Vector3(3, 5), new Vector3(1, 2.5f), new Vector3(-1, 2.5f), new Vector3(-3, 5), new Vector3(-1, 7) },
        };
        // Children are named Path0 to Path3 in array order, so path i follows waypoints[i].
        for (int i = 0; i < waypoints.Length; i++)
        {
            Obj("Path" + i, pm).Add<DOTweenPath>().wps = waypoints[i].ToList();
        }
    }

    // EnemyPrefabs, one per EnemiesData entry that is an enemy (ids 0-9: Enemy1..Enemy10; 10 is Rock and 11
    // Boss, which have prefabs of their own). Each: the Enemy kind, its EnemyAttack kind and EnemyMove on the
    // root; "ViewObj" (tag E, Collider2D, EnemyTriggerDam) with its "EnemyRender" and attack points.
    static List<GameObject> BuildEnemyPrefabs(GameObject bullet, GameObject rotateBullet, GameObject laserBullet)
    {
        var prefabs = new List<GameObject>();
        // The table is indexed by id, and the id sets the prefab's name and Index: kinds[4] is
        // Enemy5 with Enemy17Attack. A null bullet is given to kinds that fire none.
        var kinds = new (Type enemy, Type attack, GameObject bullet)[]
        {
            (typeof(Enemy1), typeof(EnemyAttack), null),
            (typeof(Enemy2), typeof(Enemy2Attack), bullet),
            (typeof(Enemy3), typeof(Enemy3Attack), bullet),
            (typeof(Enemy4), typeof(Enemy4Attack), rotateBullet),
            (typeof(Enemy5), typeof(Enemy17Attack), bullet),
            (typeof(Enemy6), typeof(Enemy6Attack), laserBullet),
            (typeof(Enemy7), typeof(Enemy7Attack), null),
            (typeof(Enemy8), typeof(Enemy13Attack), null),
            (typeof(Enemy9), typeof(Enemy12Attack), null),
            (typeof(Enemy10), typeof(Enemy10Attack), bullet),
        };
        for (int id = 0; id < kinds.Length; id++)
        {
            // Id 0 gives "Enemy1".
            var root = Obj("Enemy" + (id + 1)).GpLayer(LayerEnemy);
            var enemy = (Enemy)root.AddComponent(kinds[id].enemy);
            enemy.Index = id;
            // Die effects cycle through the three: id 4 gives 4 % 3 = 1, the second effect.
            enemy.DieEffectIndex = id % 3;
            enemy.DieEffect = Config.EnemyDieEffects[id % 3];
            var attack = (EnemyAttack)root.AddComponent(kinds[id].attack);
            root.Add<EnemyMove>();

            // ViewObj carries the tag and the trigger box. Its EnemyTriggerDam points back to the
            // Enemy component on the root.
            var view = Obj("ViewObj", root).GpLayer(LayerEnemy, GameTag.EnemyTag);
            GpBox(view, 0.8f, 0.8f);
            view.Add<EnemyTriggerDam>().EnemyBase = enemy;
            Obj("EnemyRender", view).Add<MeshRenderer>().sharedMaterial = GpMaterial("enemy" + (id + 1));

            // One attack point, 0.4 below the view's centre, is passed as a one-element
            // AttackEffect array.
            var attackPoint = Obj("AttackPoint", view).At(0, -0.4f).Add<ParticleSystem>();
            attack.Set("AttackEffect", new[] { attackPoint });
            attack.Set("BaseBulletPrefab", kinds[id].bullet);

            // The attack's runtime type picks the extra parts. The Enemy6 cast holds because the
            // table pairs Enemy6 with Enemy6Attack.
            switch (attack)
            {
                case Enemy6Attack _:
                    ((Enemy6)enemy).IsRotate = true;
                    attack.Set("_numberBullet", 2);
                    break;
                case Enemy7Attack _:
                    // A single laser points straight down (-90).
                    attack.Set("_laser", GpLaser("Laser", view, -90));
                    break;
                case Enemy13Attack _:
                    // Four lasers at -45, -75, -105 and -135, 30 degrees apart, spread evenly
                    // around straight down.
                    attack.Set("_line1", GpLaser("Laser1", view, -45)).Set("_line2", GpLaser("Laser2", view, -75))
                        .Set("_line3", GpLaser("Laser3", view, -105)).Set("_line4", GpLaser("Laser4", view, -135));
                    break;
                case Enemy12Attack _:
                    // Four EnemyLasers at -60, -80, -100 and -120, 20 degrees apart, spread evenly
                    // around straight down.
                    attack.Set("_line1", GpEnemyLaser("Line1", view, -60)).Set("_line2", GpEnemyLaser("Line2", view, -80))
                        .Set("_line3", GpEnemyLaser("Line3", view, -100)).Set("_line4", GpEnemyLaser("Line4", view, -120));
                    break;
            }
            prefabs.Add(Prefab(root));
        }
        return prefabs;
    }

    // A laser beam (LaserScript) along the right of its object, turned by angle (-90 points down); hidden
    // until fired.
    static LaserScript GpLaser(string name, GameObject parent, float angle)
    {
        // The beam child starts inactive and is turned about z by the angle.
        var go = Obj(name, parent, false);
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        GpLine(go);
        return go.Add<LaserScript>();
    }

    static EnemyLaser GpEnemyLaser(string name, GameObject parent, float angle)
    {
        var go = Obj(name, parent, false);
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        GpLine(go);
        // The mask holds only the player layer, 1 << LayerPlayer.
        return go.Add<EnemyLaser>().Set("_layerMask", (LayerMask)(1 << LayerPlayer));
    }

    // A line with an animated laser texture (LayerSprites scrolls its frames).
    static LineRenderer GpLine(GameObject go)
    {
        var line = go.Add<LineRenderer>();
        // Each line gets its own "laser" material, and LayerSprites gets 4 sprites with a 0.05 s
        // switch time.
        line.sharedMaterial = GpMaterial("laser");
        go.Add<LayerSprites>().Set("_line", line).Set("_numSprites", 4).Set("_timeSwitch", 0.05f);
        return line;
    }

    // BossPrefabs[BossIndex - 1]: Boss1..Boss4 are plain Boss (no attack of their own), Boss5 is Boss5 with its
    // bullets and attack points. Each has "ViewObj" (tag E, Collider2D, EnemyTriggerDam) with the Spine skeleton.
    static List<GameObject> BuildBossPrefabs(GameObject bullet)
    {
        // Boss5's third bullet is built before the bosses. Its BulletPre is the plain enemy
        // bullet.
        var bullet3 = Obj("Boss5Bullet3").GpLayer(LayerEnemyBullet);
        GpSprite(bullet3, "boss5_bullet3");
        GpBox(bullet3, 0.5f, 0.5f);
        bullet3.Add<EnemyBullet>();
        bullet3.Add<Boss5Bullet3>().BulletPre = bullet.transform;
        Prefab(bullet3);

        var prefabs = new List<GameObject>();
        // n runs from 1 to 5, so list index n - 1 holds Boss n.
        for (int n = 1; n <= 5; n++)
        {
            var root = Obj("Boss" + n).GpLayer(LayerEnemy);
            // Boss5 derives from Boss, since the conditional needs one type for both branches.
            var boss = n == 5 ? root.Add<Boss5>() : root.Add<Boss>();
            // EnemyMove's OnDisable stops the fly-in of a boss despawned on its way in and puts its
            // ViewObj back for the next spawn.
            root.Add<EnemyMove>();
            // Every boss uses EnemiesData entry 11, so all five take the same HP from it.
            boss.Index = 11;
            boss.Hp = Data.EnemiesData.Datas[11].Hp;
            boss.IsShakeAfterDead = true;
            var view = Obj("ViewObj", root).GpLayer(LayerEnemy, GameTag.EnemyTag);
            // The boss box is 3 wide and 1.6 tall.
            GpBox(view, 3f, 1.6f);
            view.Add<EnemyTriggerDam>().EnemyBase = boss;
            var skeleton = Obj("Skeleton", view);
            skeleton.Add<MeshRenderer>().sharedMaterial = GpMaterial("boss" + n);
            boss.Anim = skeleton.Add<SkeletonAnimation>();
            if (boss is Boss5)
            {
                // Only Boss5 gets its bullet prefabs and five target and attack points under
                // ViewObj.
                boss.Set("_bulletPrefab", bullet.transform).Set("_bulletAttack3", bullet3.transform)
                    .Set("_targetEye", Obj("TargetEye", view).At(0, -0.3f).transform)
                    .Set("_targetArm", Obj("TargetArm", view).At(0, -1f).transform)
                    .Set("_leftAttack", Obj("LeftAttack", view).At(-1.2f, -0.8f).transform)
                    .Set("_rightAttack", Obj("RightAttack", view).At(1.2f, -0.8f).transform)
                    .Set("_middleAttack", Obj("MiddleAttack", view).At(0, -1f).transform);
            }
            prefabs.Add(Prefab(root));
        }
        return prefabs;
    }

    static GameObject GpRock(string name, float size, float baseHp, GameObject dieEffect)
    {
        // Rocks carry the Rock tag and are scaled uniformly by size.
        var go = Obj(name).GpLayer(LayerEnemy, GameTag.Rock);
        go.transform.localScale = new Vector3(size, size, 1);
        // The sprite name is the lower-case prefab name: "BigRock" gives "bigrock".
        GpSprite(go, name.ToLowerInvariant());
        GpBox(go, 1f, 1f);
        var rock = go.Add<Rock>();
        // Index 10 is the Rock entry of EnemiesData.
        rock.Index = 10;
        rock.BaseHp = baseHp;
        rock.DieEffect = dieEffect;
        rock.Trail = go.Add<TrailRenderer>();
        return Prefab(go);
    }

    static GameObject GpEnemyBullet(string name, Type move, float speed)
    {
        var go = Obj(name).GpLayer(LayerEnemyBullet);
        GpSprite(go, name.ToLowerInvariant());
        GpBox(go, 0.25f, 0.25f);
        go.Add<EnemyBullet>();
        ((EnemyBulletMove)go.AddComponent(move)).MoveSpeed = speed;
        return Prefab(go);
    }

    // The player (tag P): PlayerController, PlayerMovement, the five ships under "Ships" (each its attack kind
    // with its bullet), the drone's place and the item pick-up region.
    static void BuildPlayer(List<GameObject> bulletHit, GameObject droneHit)
    {
        // Ship i uses attackKinds[i]; the fifth ship uses the base PlayerAttack.
        var attackKinds = new[] { typeof(Player1Attack), typeof(Player2Attack), typeof(Player3Attack), typeof(Player4Attack), typeof(PlayerAttack) };
        var bullets = new List<GameObject>();
        // Bullet i gets PlayerId i and bulletHit[i], so five hit effects are needed.
        for (int i = 0; i < 5; i++)
        {
            var b = Obj("PlayerBullet" + (i + 1)).GpLayer(LayerPlayerBullet);
            GpBox(b, 0.2f, 0.5f);
            var bullet = b.Add<PlayerBullet>();
            bullet.PlayerId = i;
            bullet.Render = GpSprite(b, "player_bullet" + (i + 1));
            bullet.HitEnemyEffect = bulletHit[i];
            // Only the Player4Attack bullet gets PlayerRocket and a trail instead of
            // BulletMoveDirect.
            if (attackKinds[i] == typeof(Player4Attack))
            {
                // Player4Attack fires homing rockets.
                b.Add<PlayerRocket>().Set("_trail", b.Add<TrailRenderer>()).Set("_moveSpeed", 8f);
            }
            else
            {
                b.Add<BulletMoveDirect>().MoveSpeed = 15f;
            }
            bullets.Add(Prefab(b));
        }

        // The player is a root object at (0, -4), the same place as DroneController.
        var player = Obj("Player").At(0, -4).GpLayer(LayerPlayer, GameTag.PlayerTag);
        GpBox(player, 0.6f, 0.6f);
        Player = player.Add<PlayerController>();
        var move = player.Add<PlayerMovement>();
        // These are the movement ranges, 4 on x and 7 on y.
        move.RangeMoveX = 4f;
        move.RangeMoveY = 7f;

        var container = Obj("Ships", player);
        // Materials are kept by ship index and handed to _playerMat below.
        var materials = new Material[5];
        for (int i = 0; i < 5; i++)
        {
            var ship = Obj("Ship" + (i + 1), container);
            materials[i] = GpMaterial("ship" + (i + 1));
            // GpSprite sets the shared "sprite" material first; the ship's own material then
            // replaces it.
            GpSprite(ship, "ship" + (i + 1)).sharedMaterial = materials[i];
            // Each attack kind derives from PlayerAttack, so the cast holds for every ship.
            var attack = (PlayerAttack)ship.AddComponent(attackKinds[i]);
            attack.PlayerIndex = i;
            attack.AttackTrans = Obj("AttackTrans", ship).transform;
            attack.BulletPrefab = bullets[i].transform;
            attack.BulletSprite = Blank("player_bullet" + (i + 1));
            attack.BulletLevelsPositionData = Load<BulletLevelsPositionData>("BulletLevelsPositionData" + (i + 1));
        }

        // At local (-0.9, -0.6) under the player at (0, -4), the drone's place starts at world
        // (-0.9, -4.6).
        var dronePosition = Obj("DronePosition", player).At(-0.9f, -0.6f);
        dronePosition.Add<DronePositionMovement>().Set("_distance", 1.28f).Set("_speed", 50f);
        Player.DronePosition = dronePosition.transform;
        Obj("ItemCheckRegion", player).Add<ItemCheckRegion>().Set("_radius", 2f);

        // Each player effect is its own prefab made here.
        Player.Set("_playerContainer", container.transform)
            .Set("_playerMat", materials)
            .Set("_dieEffect", GpEffect("PlayerDieEffect", 1f, true))
            .Set("_levelUpEffect", GpEffect("LevelUpEffect", 0.5f, false))
            .Set("_powerEffect", GpEffect("PowerEffect", 0.5f, false))
            .Set("_changeShipEffect", GpEffect("ChangeShipEffect", 0.5f, false))
            .Set("_bombEffect", GpEffect("BombEffect", 1f, true));
    }

    // The drones under DroneController (which follows the player's DronePosition): Drone1 bullets, Drone2
    // beam, Drone3 rockets, Drone4, Drone5 lightning.
    static void BuildDrones(GameObject droneHit)
    {
        // The drone bullet moves straight at speed 12; the drone rocket below uses PlayerRocket at
        // speed 7.
        var droneBullet = Obj("DroneBullet").GpLayer(LayerDroneBullet);
        GpSprite(droneBullet, "drone_bullet");
        GpBox(droneBullet, 0.2f, 0.4f);
        droneBullet.Add<DroneBullet>().HitEnemyEffect = droneHit;
        droneBullet.Add<DroneBulletMoveDirect>().MoveSpeed = 12f;
        Prefab(droneBullet);

        var droneRocket = Obj("DroneRocket").GpLayer(LayerDroneBullet);
        GpSprite(droneRocket, "drone_rocket");
        GpBox(droneRocket, 0.25f, 0.4f);
        droneRocket.Add<DroneBullet>().HitEnemyEffect = droneHit;
        droneRocket.Add<PlayerRocket>().Set("_trail", droneRocket.Add<TrailRenderer>()).Set("_moveSpeed", 7f);
        Prefab(droneRocket);

        var go = Obj("DroneController").At(0, -4);
        Drones = go.Add<DroneController>();
        // DroneMovement is given the built PlayerController, so BuildPlayer must have run first.
        go.Add<DroneMovement>().Set("_playerController", Player).Set("_speed", 50f);

        var drone1 = Obj("Drone1", go);
        GpSprite(drone1, "drone1");
        // CurDrone starts as Drone1's attack component.
        Drones.CurDrone = drone1.Add<Drone1Attack>().Set("_bulletPrefab", droneBullet);

        var drone2 = Obj("Drone2", go);
        GpSprite(drone2, "drone2");
        var beam = GpLine(Obj("Beam", drone2));
        // The beam's mask holds only the enemy layer, and its length is 15. BeamHit starts
        // inactive.
        drone2.Add<Drone2Attack>().Set("_lineRenderer", beam).Set("_effect", Obj("BeamHit", drone2, false).transform)
            .Set("_layerMask", (LayerMask)(1 << LayerEnemy)).Set("_laserLeng", 15f);

        var drone3 = Obj("Drone3", go);
        GpSprite(drone3, "drone3");
        drone3.Add<Drone3Attack>().Set("_bulletPrefab", droneRocket);

        var drone4 = Obj("Drone4", go);
        GpSprite(drone4, "drone4");
        // Drone4 gets its attack with no fields set.
        drone4.Add<Drone4Attack>();

        var drone5 = Obj("Drone5", go);
        GpSprite(drone5, "drone5");
        var lightning = GpLine(Obj("Lightning", drone5));
        // LightningHit starts inactive and is passed as _effect1.
        drone5.Add<Drone5Attack>().Set("_line", lightning).Set("_effect1", Obj("LightningHit", drone5, false));
    }

    // ---- small tools of this part ----

    static GameObject GpLayer(this GameObject go, int layer, string tag = null)
    {
        go.layer = layer;
        // A null tag leaves the object's tag unchanged; the object is returned for chaining.
        if (tag != null) go.tag = tag;
        return go;
    }

    static Collider2D GpBox(GameObject go, float width, float height)
    {
        var box = go.Add<Collider2D>();
        box.size = new Vector2(width, height);
        // Every box is a trigger, so hits come through trigger contacts.
        box.isTrigger = true;
        return box;
    }

    static SpriteRenderer GpSprite(GameObject go, string name)
    {
        var render = go.Add<SpriteRenderer>();
        // The sprite is blank and named only. Each call also gets its own new "sprite" material.
        render.sprite = Blank(name);
        render.sharedMaterial = GpMaterial("sprite");
        return render;
    }

    static Material GpMaterial(string name)
    {
        // Each call makes a new Material and Texture2D, so equal names never share one.
        return new Material { name = name, mainTexture = new Texture2D { name = name } };
    }

    static GameObject GpEffect(string name, float liveTime, bool particles)
    {
        var go = Obj(name);
        if (particles)
        {
            go.Add<ParticleSystem>();
            // Particle effects set LiveTime and a 1 s _delayRemoveTime; sprite effects set only
            // LiveTime.
            go.Add<AutoDestroyEffect2>().Set("LiveTime", liveTime).Set("_delayRemoveTime", 1f);
        }
        else
        {
            GpSprite(go, name.ToLowerInvariant());
            go.Add<AutoDestroyEffect>().Set("LiveTime", liveTime);
        }
        return Prefab(go);
    }
}
