/*
 * Builds the level scene shared by GamePlay and EndlessBoss: a three-turn layout, two movement
 * paths, the enemy and item pools with their prefabs, the player with guns and wingman, the boss
 * HP bar and the HUD panels. Each component's inspector values are filled through Add from name
 * and value pairs. Turn, Scouts and BossTurn make the turn data that GalaxyGameManager plays, and
 * PathOf, Pool, Gun and Enemy make the scene objects those turns refer to. The path names in
 * Scouts must therefore match the PathOf calls, and each enemyIndex must match the order of
 * enemyPrefabs. The endless flag only adds the score, leaderboard and name panels and wires them
 * into the GalaxyUIController.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using SkyGameKit;
using SWS;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- GamePlay and EndlessBoss: a level of three turns, the last a boss ----

    static void BuildLevel(bool endless)
    {
        // Common adds the camera and returns the scene loader, which the pause, victory, lose and
        // endless panels all receive as sceneLoader.
        bl_SceneLoader loader = Common();
        // The Prefabs parent is created inactive, so every prefab placed under it is inactive in
        // the hierarchy.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        GameObject core = Obj("LevelManagerCore");
        // GalaxyGameManager.NextTurn renames this wave object to Turn_n at the start of each turn.
        Add<LevelManagerCore>(core, "currentWave", Obj("Wave", core.transform).AddComponent<WaveManager>());
        Add<GalaxyLevelConfig>(Obj("GalaxyLevelConfig"),
            "StartingPlayerBulletPower", new[] { 20, 24, 28, 32, 36, 40 }, "StartingWingmanBulletPower", new[] { 10, 12, 14, 16, 18, 20 },
            "BigBombTakeDamage", 50, "WeaponSMaxCoolDownTime", 5f);
        LevelManagerPrefab layout = Obj("LevelManagerPrefab").AddComponent<LevelManagerPrefab>();
        // There are three turns: two scouts ending at x = -1.5 and 1.5, then three ending at -2, 0
        // and 2, then the boss. GalaxyGameManager plays them in this order and, in endless mode,
        // wraps back to the first.
        layout.turnManagers = new List<TurnManagerString> { Turn(Scouts(-1.5f, 1.5f)), Turn(Scouts(-2f, 0f, 2f)), Turn(BossTurn()) };
        // Both paths run from above the screen down to near y = 2.5. Their names are the ones
        // listed in ListPath in Scouts, which SpawnEnemy finds by name.
        PathOf("PathLeft", new Vector3(-3, 7), new Vector3(-2.5f, 4), new Vector3(-1, 2.5f));
        PathOf("PathRight", new Vector3(3, 7), new Vector3(2.5f, 4), new Vector3(1, 2.5f));

        // The pools and their prefabs.
        GameObject bullet = Obj("EnemyBullet", prefabs);
        // The scout becomes enemyPrefabs index 0 and the boss index 1, matching the enemyIndex
        // values in Scouts and BossTurn.
        Transform scout = Enemy("Scout", prefabs, bullet, false), boss = Enemy("Boss", prefabs, bullet, true);
        Pool("EnemyPool", scout, boss);
        // The item prefabs are the three gem objects followed by every ItemName member name except
        // the first declared one, which Skip(1) leaves out.
        Pool("ItemPool", new[] { "Itemgem_1", "Itemgem_2", "Itemgem_3" }.Concat(System.Enum.GetNames(typeof(ItemName)).Skip(1))
            .Select(n => Obj(n, prefabs).transform).ToArray());

        // The player, its three guns of five lines, and the wingman.
        GameObject player = Obj("Player");
        player.transform.position = new Vector3(0, -3, 0);
        player.AddComponent<PlayerController>();
        GalaxyWeapon[] guns = new GalaxyWeapon[3];
        // This builds Gun1 to Gun3, each a GalaxyWeapon with five shot lines named GunN_Line1 to
        // GunN_Line5, and each line uses an after-delay of 0.2 s.
        for (int n = 1; n <= 3; n++)
        {
            GameObject gun = Obj("Gun" + n, player.transform);
            // The guns array is 0-based while n runs from 1 to 3, so Gun1 lands in guns[0].
            guns[n - 1] = Add<GalaxyWeapon>(gun, "shotLines",
                Enumerable.Range(1, 5).Select(l => Gun(gun.name + "_Line" + l, gun.transform, 0.2f)).ToArray());
        }
        Add<GalaxyPlayerWeapon>(player, "guns", guns);
        GameObject wingMan = Obj("WingMan");
        wingMan.transform.position = new Vector3(1, -7, 0);
        // The wingman starts at (1, -7) with a single gun whose after-delay is 0.3 s.
        Add<GalaxyWingMan>(wingMan, "offsetX", 1f, "offsetY", 0.8f, "wingManGuns", new[] { Gun("WingManGun", wingMan.transform, 0.3f) });
        // The bar starts inactive, and GalaxyBossUIHP.SetUpHP activates it with the boss's maxHP
        // when SpawnEnemy spawns a boss-turn enemy.
        GameObject bossBar = Obj("BossHPBar", null, false);
        Add<GalaxyBossUIHP>(bossBar, "fillImage", Picture("BossHPFill", bossBar.transform));

        // The HUD and its panels.
        Transform canvas = Ui("Canvas", null).transform;
        GameObject main = Ui("PanelMainGame", canvas);
        // Only PanelMainGame starts active, and every other panel here is created hidden.
        GameObject pause = Ui("PanelPause", canvas, 0, 0, false);
        Label("TextPause", pause.transform, "PAUSED");
        Add<GalaxyPauseController>(pause, "sceneLoader", loader);
        GameObject victory = Ui("PanelVictory", canvas, 0, 0, false);
        Transform v = victory.transform;
        Add<GalaxyVictoryController>(victory, "panelMainGame", main, "sceneLoader", loader,
            "stars", Enumerable.Range(0, 3).Select(i => Picture("VictoryStar" + i, v)).ToArray(),
            "score", Label("TextScore", v, ""), "totalGem", Label("TextTotalGem", v, ""), "textCurrentLevel", Label("TextCurrentLevel", v, ""),
            "textStars", Enumerable.Range(0, 3).Select(i => Label("TextMission" + i, v, "")).ToArray(),
            "ratioToBonusByMode", new[] { 0, 50, 100 }, "buttonShowVideo", Label("ButtonVictoryVideo", v, "Video", 0, 0, false).gameObject);
        GameObject lose = Ui("PanelLose", canvas, 0, 0, false);
        Label("TextGameOver", lose.transform, "GAME OVER");
        Add<GalaxyLoseController>(lose, "sceneLoader", loader, "gemText", Label("TextLoseGem", lose.transform, ""),
            "buttonShowVideo", Label("ButtonLoseVideo", lose.transform, "Video", 0, 0, false).gameObject);
        GameObject video = Ui("PanelShowVideo", canvas, 0, 0, false);
        Label("TextShowVideo", video.transform, "Watch a video for gems?");
        Add<RewardIcon>(video, "icon", Picture("RewardIcon", video.transform), "sprites", new[] { new Sprite("gem"), new Sprite("bomb"), new Sprite("shield") });
        GameObject tutorial = Ui("PanelTutorial", canvas, 0, 0, false);
        Add<Tutorial>(tutorial, "image", Picture("TutorialImage", tutorial.transform),
            "sprites", new[] { new Sprite("tutorial_move", 600, 900), new Sprite("tutorial_items", 700, 800), new Sprite("tutorial_bomb", 500, 500) });
        // The reference is kept because, in endless mode, BuildEndlessPanels sets three more of
        // this component's fields after it exists.
        GalaxyUIController ui = Add<GalaxyUIController>(Obj("GameUI"),
            "bigBombCounterTxt", Label("TextBigBomb", main.transform, ""), "shieldCounterTxt", Label("TextShield", main.transform, ""),
            "gemCounterTxt", Label("TextGem", main.transform, ""),
            "bigBombExplosion", Obj("BigBombExplosion", prefabs), "victoryEffect", Obj("VictoryEffect", prefabs),
            "panelVictory", victory, "panelLose", lose, "panelMainGameUI", main, "panelShowVideo", video, "panelPause", pause);
        // These are the same scout and boss transforms that EnemyPool holds, so SpawnEnemy asks
        // the pool only for prefabs it has.
        Add<GalaxyGameManager>(Obj("GalaxyGameManager"), "levelManagerPrefab", layout, "enemyPrefabs", new[] { scout, boss });
        if (endless)
            BuildEndlessPanels(canvas, ui, loader);
    }

    static TurnManagerString Turn(params MiniturnInfoString[] miniturns)
    {
        return new TurnManagerString { miniturnInfoString = miniturns };
    }

    /// <summary>
    /// Each value of endX becomes one scout ending at (x, 3), and SpawnEnemy spawns one enemy per
    /// EndPosition. With a single itemInfoList entry, only the first scout drops ItemWeapon2, and
    /// every later index gets ItemName.None. RandomPathIndex {0, 1} lets SpawnEnemy pick either
    /// path at random.
    /// </summary>
    static MiniturnInfoString Scouts(params float[] endX)
    {
        return new MiniturnInfoString
        {
            enemyIndex = 0,
            EndPosition = endX.Select(x => new Vector2(x, 3)).ToList(),
            itemInfoList = new[] { new ItemInfoString { index = (int)ItemName.ItemWeapon2 } },
            miniTurnParams = new MiniturnParamsInfoString
            {
                enemyHP = 30, enemyShootCoolDown = 1, splineMoveSpeed = 4,
                BulletInfoList = new List<BulletInfoString>
                {
                    new BulletInfoString { bulletNumber = 3, bulletSpeed = 4, bulletAngle = 30 },
                    new BulletInfoString { bulletNumber = 5, bulletSpeed = 3, bulletAngle = 60 }
                },
                RandomPathIndex = new[] { 0, 1 }, RandomBulletIndex = new[] { 0, 1 }, ListPath = new[] { "PathLeft", "PathRight" },
                speedOfEnemyAfterFinishPath = 1, radiusAroundEndPosition = 1, timeDelayToMoveRandom = 0.5f, timeDelayToMoveByPath = 0.5f
            }
        };
    }

    static MiniturnInfoString BossTurn()
    {
        // A single end position makes a single boss at (0, 3), with 200 HP, no items, no bullets
        // and no paths. isTurnBoss makes SpawnEnemy skip path selection and set up the boss HP
        // bar.
        return new MiniturnInfoString
        {
            enemyIndex = 1,
            EndPosition = new List<Vector2> { new Vector2(0, 3) },
            itemInfoList = new ItemInfoString[0],
            miniTurnParams = new MiniturnParamsInfoString
            {
                enemyHP = 200, enemyShootCoolDown = 1, splineMoveSpeed = 3, isTurnBoss = true,
                BulletInfoList = new List<BulletInfoString>(), RandomPathIndex = new int[0], RandomBulletIndex = new int[0],
                ListPath = new string[0], radiusAroundEndPosition = 1.5f
            }
        };
    }

    static void PathOf(string name, params Vector3[] points)
    {
        GameObject path = Obj(name);
        // Each point becomes a child waypoint named name_i in the given order, so PathLeft gets
        // PathLeft_0, PathLeft_1 and PathLeft_2, from (-3, 7) down to (-1, 2.5).
        Add<PathManager>(path, "waypoints", points.Select((p, i) =>
        {
            // The waypoint is parented before its position is set, and the position assigned is
            // the world position.
            Transform waypoint = Obj(name + "_" + i, path.transform).transform;
            waypoint.position = p;
            return waypoint;
        }).ToArray());
    }

    static void Pool(string name, params Transform[] prefabs)
    {
        // The object's name doubles as poolName, which is the name SpawnEnemy uses to look the
        // pool up in PoolManager.Pools.
        Add<SpawnPool>(Obj(name), "poolName", name, "prefabList", prefabs.ToList());
    }

    /// <summary>A gun that fires its one shot with the given delay after it.</summary>
    static UbhShotCtrl Gun(string name, Transform parent, float delay)
    {
        GameObject gun = Obj(name, parent);
        UbhBaseShot shot = gun.AddComponent<UbhBaseShot>();
        return Add<UbhShotCtrl>(gun, "m_shotList", new List<UbhShotCtrl.ShotInfo> { new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = delay } });
    }

    static Transform Enemy(string name, Transform prefabs, GameObject bullet, bool boss)
    {
        GameObject enemy = Obj(name, prefabs);
        // Each enemy carries a 2D box collider, a splineMove and an Animator, and the Animator is
        // also handed to EnemyAnimation below.
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<splineMove>();
        Animator animator = enemy.AddComponent<Animator>();
        // A scout has two guns, the boss one. An enemy's gun fires its shots once, then hands on to
        // the next gun; each shot plays the shot sound.
        List<UbhShotCtrl> guns = Enumerable.Range(1, boss ? 1 : 2).Select(n =>
        {
            // Every enemy gun waits one second after its shot.
            UbhShotCtrl gun = Gun(name + "Gun" + n, enemy.transform, 1);
            gun.m_loop = false;
            gun.m_shotFired = new UbhShotCtrl.Listener { m_receiver = enemy, m_method = "PlayShootingSound" };
            gun.m_shotRoutineFinished = new UbhShotCtrl.Listener { m_receiver = enemy, m_method = "StopShootingCurrentGun" };
            // Each gun's only bullet prefab is the shared EnemyBullet, so RandomBullet in
            // GalaxyBaseShotSetup, with Random.Range(0, 1), always picks it.
            Add<GalaxyBaseShotSetup>(gun.gameObject, "bulletPrefabs", new[] { bullet });
            return gun;
        }).ToList();
        // EnemyAnimation is added inline and passed as thisEnemyAnim, alongside the gun list and
        // the boss flag.
        Add<GalaxyEnemyShooting>(enemy, "thisEnemyAnim", Add<EnemyAnimation>(enemy, "animator", animator),
            "gunList", guns, "isBoss", boss);
        // These are gem indices. Under the rule in SpawnEnemy, a scout's {0, 1} counts 1 + 2 = 3
        // toward gemDropped, and the boss's {2, 2, 2} counts 3 + 3 + 3 = 9.
        Add<GalaxyEnemy>(enemy, "gemList", boss ? new[] { 2, 2, 2 } : new[] { 0, 1 });
        return enemy.transform;
    }

    // ---- the endless panels: the score, the leaderboard and the name editor ----

    static void BuildEndlessPanels(Transform canvas, GalaxyUIController ui, bl_SceneLoader loader)
    {
        PlayFabController playFab = Obj("PlayFab").AddComponent<PlayFabController>();
        GameObject score = Ui("PanelEndlessScore", canvas, 0, 0, false);
        // The score texts sit inside their own parents at x = -1200, and those parents' transforms
        // are what GalaxyEndlessScore gets as topScoreTrans and scoreTrans.
        Text top = Label("TextTopScore", Ui("TopScore", score.transform, -1200, 200).transform, "");
        Text current = Label("TextEndlessScore", Ui("EndlessScore", score.transform, -1200, 0).transform, "");
        Add<GalaxyEndlessScore>(score, "topScoreTrans", top.transform.parent, "scoreTrans", current.transform.parent,
            "topScoreText", top, "scoreText", current);
        GameObject board = Ui("PanelEndless", canvas, 0, 0, false);
        GameObject background = Ui("LeaderBoard", board.transform);
        // This makes five rows, Row1 to Row5, labelled "1." to "5." and stepping down by 150 from
        // y = 500 - 150: Row1 sits at 350 and Row5 at -250.
        Text[] rows = Enumerable.Range(1, 5).Select(i => Label("Row" + i, background.transform, i + ".", -1200, 500 - i * 150)).ToArray();
        // PlayFabController was added with AddComponent rather than Add, so its rows are set here.
        // The same rows' rectTransforms go to GalaxyEndlessController as numberOrder.
        Engine.Set(playFab, "rows", rows);
        GameObject offline = Ui("OfflineLeaderboard", background.transform);
        Label("Score", Ui("Slot", offline.transform).transform, "");
        offline.AddComponent<Offlineleadboard>();
        GameObject editor = Ui("PanelUpdateUserName", board.transform, 0, 0, false);
        InputField input = Ui("InputUserName", editor.transform).AddComponent<InputField>();
        Add<GalaxyEndlessController>(board, "numberOrder", rows.Select(r => r.rectTransform).ToArray(), "sceneLoader", loader, "panelUpdateUserName", editor,
            "bgLeaderBoard", background, "userNameInput", input, "playFabController", playFab);
        // These three fields are set after the fact because the GalaxyUIController was built in
        // BuildLevel before these panels existed.
        Engine.Set(ui, "panelEndless", board);
        Engine.Set(ui, "panelEndlessScore", score);
        Engine.Set(ui, "playFabController", playFab);
    }
}
