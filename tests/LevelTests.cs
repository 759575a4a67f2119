/*
 * Drives level 1 through the Play helper and checks it by asserting on scene objects, saved prefs
 * and printed output. Most tests start from Play.Level or Play.Map, which begin from a fresh data
 * folder and walk the menus. Time then moves forward through "wait" commands, and game methods run
 * through "call" commands. The static helpers find enemies and scout guns by object name and read
 * firing flags and shot counts.
 */
using System.Linq;
using SkyGameKit;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static GalaxyEnemy Enemy(string name) => Play.Find<GalaxyEnemy>(name);
    static bool Firing(string gun) => Play.Find<UbhShotCtrl>(gun).shooting;
    /// <summary>
    /// Gun names are looked up only under the given scout's transform, so each scout yields its own
    /// pair.
    /// </summary>
    static UbhShotCtrl[] Guns(GalaxyEnemy scout) => new[] { "ScoutGun1", "ScoutGun2" }.Select(g => scout.transform.Find(g).GetComponent<UbhShotCtrl>()).ToArray();
    /// <summary>
    /// Sums shotCount over the UbhBaseShot of each gun passed; with no guns it gives 0.
    /// </summary>
    static int Shots(params UbhShotCtrl[] guns) => guns.Sum(gun => gun.GetComponent<UbhBaseShot>().shotCount);

    [Fact]
    public void TurnsComeInOrderThenTheBossThenVictory()
    {
        Play.Level();
        GalaxyGameManager manager = GalaxyGameManager.Instance;
        Assert.Equal(GameState.Battle, manager.CurrentGameState.Value);
        Assert.Equal("level_0001", Play.Event("level_start_event")["level"]);
        GalaxyEnemy scout = Enemy("Scout_1");
        Assert.Equal(2, LevelManager.aliveEnemy.Count);
        Assert.Equal(new Vector2(-1.5f, 3), scout.endPoint);
        Assert.Equal(30, scout.currentHP);
        // It waits its delay at the start of its path, follows it, glides to its end point, then wanders.
        Assert.Equal(7f, scout.transform.position.y, 2);
        // Added to the 1.1 s the level has already run, 3.8 s lands the scout exactly on its end
        // point, so the exact == check holds.
        Play.Run("wait 3.8");
        Assert.True(scout.transform.position == new Vector3(-1.5f, 3, 0));
        // Two seconds of wandering move it off the end point by at most 1.01 units and keep it
        // between 10% and 90% of the screen width.
        Play.Run("wait 2");
        Vector3 view = Camera.main.WorldToViewportPoint(scout.transform.position);
        Assert.False(scout.transform.position == new Vector3(-1.5f, 3, 0));
        Assert.InRange(Vector3.Distance(scout.transform.position, new Vector3(-1.5f, 3, 0)), 0, 1.01f);
        Assert.InRange(view.x, 0.1f, 0.9f);

        // One big bomb kills the whole turn at once; the next turn comes.
        Play.Run("call GameUI ClickButtonBigBomb");
        // Killing a whole turn at once must leave no engine exceptions; the next wave is then read
        // by its object name.
        Assert.Empty(Engine.Exceptions);
        Assert.Equal("Turn_2", ((Object)SgkSingleton<LevelManagerCore>.Instance.GetCurrentWave()).name);
        Assert.Equal(3, LevelManager.aliveEnemy.Count);
        Play.Run("call GameUI ClickButtonBigBomb");

        GalaxyEnemy boss = Enemy("Boss_1");
        // The boss enters above the screen, between y 7.5 and 8, and its HP bar starts at 200.
        Assert.InRange(boss.transform.position.y, 7.5f, 8f);
        Assert.True(Play.Active("BossHPBar"));
        Assert.Equal(200, GalaxyBossUIHP.Instance.CurrentHP);
        Play.Run("wait 1.5");
        // After 1.5 s it has come down to y 3, its collider can be hit, and it has already moved
        // sideways off x 0.
        Assert.Equal(3f, boss.transform.position.y, 3);
        Assert.True(boss.GetComponent<BoxCollider2D>().enabled);
        Assert.NotEqual(0f, boss.transform.position.x);
        // One code -1 hit leaves the fill at 0.75, so the three further hits below empty the bar
        // and end the battle.
        Play.Run("call Boss_1 OnTakeDamage -1");
        Assert.Equal(0.75f, Play.Find<UnityEngine.UI.Image>("BossHPFill").fillAmount);
        Play.Run("call Boss_1 OnTakeDamage -1", "call Boss_1 OnTakeDamage -1", "call Boss_1 OnTakeDamage -1");
        Assert.False(Play.Active("BossHPBar"));
        // Victory stops the player's and the wingman's guns at once, while the victory panel waits
        // another second.
        Assert.Equal(GameState.EndAnimationVictory, manager.CurrentGameState.Value);
        Assert.False(manager.inBattle);
        Assert.False(Firing("Gun1_Line1"));
        Assert.False(Firing("WingManGun"));
        Play.Run("wait 1");
        Assert.True(Play.Active("PanelVictory"));
    }

    /// <summary>
    /// Rows give mode, player level, wingman level, shot lines, damage code and the scout's HP
    /// after one hit. Modes 0, 1 and 2 start the scout at 30, 60 and 120. Row two: (40 + 2 * 20) /
    /// 3 is 80 / 3, which integer division makes 26, so 34 is left. At level 0, code -2 follows the
    /// wingman level, code -1 takes 50 and code 5 takes nothing.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 1, -3, 30 - 20)]
    [InlineData(1, 2, 0, 3, -3, 60 - (40 + 2 * 20) / 3)]
    [InlineData(2, 4, 0, 1, -3, 120 - 52)]
    [InlineData(2, 0, 3, 1, -2, 120 - 13)]
    [InlineData(2, 0, 0, 1, -1, 120 - 50)]
    [InlineData(2, 0, 0, 1, 5, 120)]
    public void DamageFollowsTheModeTheLevelsAndTheShotLines(int mode, int playerLevel, int wingmanLevel, int lines, int code, int hpLeft)
    {
        Play.Map();
        PlayerPrefs.SetInt("PlayerCurrentLevel", playerLevel);
        PlayerPrefs.SetInt("WingManCurrentLevel", wingmanLevel);
        Play.Run("call Level1 OnMouseUpAsButton");
        // Clicking Level1 picks a mode itself, so the row's mode is forced after the click and
        // before the scene loads.
        GameStatistics.Instance.gamePlayMode = mode;
        Play.Run("call SceneLoader LoadLevel GamePlay", "wait 1.1");
        GalaxyLevelConfig.Instance.CurrentPlayerWeaponLine = lines;
        Play.Run("call Scout_1 OnTakeDamage " + code);
        Assert.Equal(hpLeft, Enemy("Scout_1").currentHP);
    }

    [Fact]
    public void AKilledEnemyDropsItsLootStopsShootingAndLeavesTheList()
    {
        Play.Level();
        GalaxyEnemy scout = Enemy("Scout_1");
        // allGuns adds Scout_2's pair, so every scout shot printed in the first turn is counted
        // against the sound lines.
        UbhShotCtrl[] guns = Guns(scout), allGuns = guns.Concat(Guns(Enemy("Scout_2"))).ToArray();
        Play.Run("wait 2");
        Assert.Single(guns, gun => gun.shooting);
        Assert.Equal("Attack", scout.GetComponent<Animator>().lastTrigger);
        Assert.Equal(1, Shots(guns));
        // A gun fires its shot once and hands on: every 2 s, each cool-down waited, one of the two fires.
        Play.Run("wait 8");
        // One shot each at 2, 4, 6, 8 and 10 s gives 5, shared between the two guns.
        Assert.Equal(5, Shots(guns));
        Assert.All(guns, gun => Assert.NotEqual(0, Shots(gun)));
        // Each shot prints one Enemy_Shoot sound line; the split gives one more piece than there
        // are matches.
        Assert.Equal(Shots(allGuns), Play.Output.ToString().Split("[sound] Enemy_Shoot").Length - 1);
        Assert.Single(guns, gun => gun.shooting);
        // Code -1 takes 50, more than the 30 HP of a scout in the mode a fresh save picks, so this
        // hit kills it.
        Play.Run("call Scout_1 OnTakeDamage -1");
        Assert.DoesNotContain(scout, LevelManager.aliveEnemy);
        Assert.False(scout.gameObject.activeSelf);
        Assert.DoesNotContain(guns, gun => gun.shooting);
        string output = Play.Output.ToString();
        Assert.Contains("[sound] Enemy_Explosion", output);
        Assert.Contains("[pool] ItemPool: Itemgem_1_1", output);
        Assert.Contains("[pool] ItemPool: Itemgem_2_1", output);
        Assert.Contains("[pool] ItemPool: ItemWeapon2_1", output);
    }

    [Fact]
    public void AScoutGivenOneGunFiresThatGun()
    {
        Play.Map();
        Play.Run("call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel GamePlay", "wait 0.1");
        // Bullet index 1 is forced at 0.1 s, before the first turn's scouts arrive and read it.
        Play.Find<LevelManagerPrefab>("LevelManagerPrefab").turnManagers[0].miniturnInfoString[0].miniTurnParams.RandomBulletIndex = new[] { 1 };
        Play.Run("wait 3");
        UbhShotCtrl[] guns = Guns(Enemy("Scout_1"));
        Assert.Equal(0, Shots(guns[0]));
        Assert.NotEqual(0, Shots(guns[1]));
    }

    [Fact]
    public void ItemsAddLinesSwitchGunsAndMaxFiresFiveLinesForAWhile()
    {
        Play.Map();
        // ItemWeapon2 picked up before the player's guns start does not switch them: Gun1 is the
        // one firing by 1.1 s.
        Play.Run("call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel GamePlay", "wait 0.5", "call Player PickUpItem ItemWeapon2");
        Assert.False(Firing("Gun2_Line1"));
        Play.Run("wait 0.6");
        Assert.True(Firing("Gun1_Line1"));
        Assert.False(Firing("Gun1_Line2"));
        Play.Run("call Player PickUpItem ItemWeapon1");
        Assert.True(Firing("Gun1_Line2"));
        Assert.Equal(2, GalaxyLevelConfig.Instance.CurrentPlayerWeaponLine);
        // ItemWeapon3 switches to gun 3 and keeps the two lines that ItemWeapon1 built up.
        Play.Run("call Player PickUpItem ItemWeapon3");
        Assert.False(Firing("Gun1_Line1"));
        Assert.True(Firing("Gun3_Line2"));
        Assert.False(Firing("Gun3_Line3"));
        Play.Run("call Player PickUpItem ItemWeapon3Max");
        Assert.True(Firing("Gun3_Line5"));
        Assert.Equal(5, GalaxyLevelConfig.Instance.CurrentPlayerWeaponLine);
        // The max item lasts between 4.9 and 5.1 s, then falls back to the two lines held before
        // it.
        Play.Run("wait 4.9");
        Assert.True(Firing("Gun3_Line5"));
        Play.Run("wait 0.2");
        Assert.False(Firing("Gun3_Line5"));
        Assert.True(Firing("Gun3_Line2"));
        Assert.Equal(2, GalaxyLevelConfig.Instance.CurrentPlayerWeaponLine);
    }

    [Fact]
    public void TheWingmanMovesInFollowsAndFires()
    {
        Play.Map();
        Play.Run("call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel GamePlay", "wait 0.5");
        Assert.False(Firing("WingManGun"));
        Play.Run("wait 2");
        Assert.True(Firing("WingManGun"));
        Engine.Find("Player", false).transform.position = new Vector3(2, -2, 0);
        Play.Run("wait 1");
        // The wingman settles 1 to the left of and 0.8 below the player at (2, -2).
        Assert.True(Engine.Find("WingMan", false).transform.position == new Vector3(1, -2.8f, 0));
    }

    [Fact]
    public void HudCountsGemsSpendsBombsAndShieldsAndPauses()
    {
        Play.Start();
        PlayerPrefs.SetInt("UltimateItemCount", 1);
        Play.Run("wait 0.4", "call HomeController ClickStory", "wait 0.6", "call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel GamePlay", "wait 1.1");
        Play.Run("call Player AddStar 3");
        // AddStar adds to the 100 gems of a fresh save, giving 103, and the counter is scaled away
        // from 1.
        Assert.Equal("103", Play.Text("TextGem"));
        Assert.NotEqual(1f, Play.Find<Transform>("TextGem").localScale.x);
        Play.Run("call GameUI ClickButtonBigBomb", "call GameUI ClickButtonBigBomb");
        Assert.Equal(3, Play.Output.ToString().Split("[effect] BigBombExplosion").Length - 1);
        Assert.Equal("0", Play.Text("TextBigBomb"));
        Assert.Equal(0, PlayerPrefs.GetInt("UltimateItemCount"));

        // The shield soaks both 50-point hits, uses one of the three saved shields and runs out
        // between 7.9 and 8.1 s, so the last hit lands.
        Play.Run("call GameUI ClickButtonShield", "call Player TakeDamage 50", "wait 7.9", "call Player TakeDamage 50");
        Assert.Equal(100, QuickAccess.Player.State.currentHP);
        Assert.Equal(2, PlayerPrefs.GetInt("ProtectedItemCount"));
        Play.Run("wait 0.2", "call Player TakeDamage 50");
        Assert.Equal(50, QuickAccess.Player.State.currentHP);

        Play.Run("back");
        Assert.True(Play.Active("PanelPause"));
        Play.Run("back");
        Assert.False(Play.Active("PanelPause"));
        Play.Run("call GameUI OnApplicationPause true");
        Assert.True(Play.Active("PanelPause"));
        Play.Run("call GameUI OnShowVideo");
        Assert.True(Play.Active("PanelShowVideo"));
    }

    [Fact]
    public void EnoughHitsKillThePlayerAndTheLosePanelOpens()
    {
        Play.Level();
        // The first 60-point hit leaves 40 of 100 HP; the second kills and swaps the main game
        // panel for the lose panel.
        Play.Run("call Player TakeDamage 60");
        Assert.False(Play.Active("PanelLose"));
        Play.Run("call Player TakeDamage 60");
        Assert.True(Play.Active("PanelLose"));
        Assert.False(Play.Active("PanelMainGame"));
    }
}
