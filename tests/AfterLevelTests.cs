/*
 * Drives the game through the shared Play helper, whose Run takes text commands such as "call
 * Object Method args", "wait seconds" and "back", then checks scene names, active panels, texts,
 * PlayerPrefs and logged analytics events. Each test sets up its start with Play.Level, Play.Map
 * or Play.Start and then follows one path after a level ends: pausing, winning, reaching the last
 * level, or dying. Win is shared by the victory tests and kills turns until the level is done.
 * Waits matter: several asserts read a panel partway through its animation, so changing a delay
 * moves what the test sees.
 */
using System.Linq;
using FalconSDK;
using Firebase.Analytics;
using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AfterLevelTests
{
    /// <summary>Kills each turn in turn, then waits for the victory panel.</summary>
    static void Win()
    {
        // The level is expected to end after three turns; the final one-second wait gives the
        // victory panel time to show.
        for (int turn = 0; turn < 3; turn++)
            Play.KillTurn();
        Play.Run("wait 1");
    }

    [Fact]
    public void PauseFreezesTheLevelUntilResumed()
    {
        Play.Level();
        Transform scout = Engine.Find("Scout_1", false).transform;
        Play.Run("call GameUI ClickPause");
        // Taken after the pause, so the later compare shows the scout did not move during the two
        // seconds paused.
        Vector3 frozen = scout.position;
        Play.Run("wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.True(scout.position == frozen);
        // Back from the pause panel closes it and restores timeScale to 1, and the half second
        // that follows must move the scout.
        Play.Run("back");
        Assert.False(Play.Active("PanelPause"));
        Assert.Equal(1, Time.timeScale);
        Play.Run("wait 0.5");
        Assert.False(scout.position == frozen);
        // Each later step presses back before calling a PanelPause method, and the click is logged
        // with the button's name.
        Play.Run("back", "call PanelPause Resume");
        Assert.Equal("Resume", Play.Event("button_click_event")["button_name_param"]);
        Play.Run("back", "call PanelPause Restart", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.False(Play.Active("PanelPause"));
        Play.Run("wait 1", "back", "call PanelPause BackToMenu");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void VictoryAddsTheGemsWithTheBonusShowsAndSavesTheStars()
    {
        Play.Map();
        LevelsMap.CompleteLevel(1, 300);
        Play.Run("call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel GamePlay", "wait 1.1", "call Player AddStar 12");
        Win();
        Assert.Equal("LEVEL 1 - HARD", Play.Text("TextCurrentLevel"));
        // 100 plus the 12 gems plus a 50% bonus of 12 * 50 / 100 = 6 gives 118, the same total
        // TextTotalGem shows after the count-up.
        Assert.Equal(100 + 12 + 12 * 50 / 100, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        Assert.Equal("HP Remain over 50%", Play.Text("TextMission1"));
        Assert.Equal("Gem got over 50%", Play.Text("TextMission2"));
        // The stars appear one by one: none at first, the first after 0.6 seconds, all three a
        // second later.
        Assert.Equal(new[] { false, false, false }, Enumerable.Range(0, 3).Select(i => Play.Find<Image>("VictoryStar" + i).enabled));
        Play.Run("wait 0.6");
        Assert.Equal("12", Play.Text("TextScore"));
        Assert.Equal("118", Play.Text("TextTotalGem"));
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Play.Find<Image>("VictoryStar" + i).enabled));
        Play.Run("wait 1");
        Assert.Equal(new[] { true, true, true }, Enumerable.Range(0, 3).Select(i => Play.Find<Image>("VictoryStar" + i).enabled));
        Assert.Equal(330, LevelsMap.GetStars(1));
        Assert.Equal("level_1001", Play.Event("level_complete_event")["level"]);
        Assert.Equal(2L, Play.Event("level_complete_event")["level_game_mode_event"]);

        Play.Run("back", "wait 0.1");
        Assert.Equal("MapChoose", Engine.ActiveScene);
        Assert.Equal(2, GameStatistics.Instance.GetCurrentLevel());
        Play.Run("call Level1 OnMouseUpAsButton");
        Assert.Equal(3, Enumerable.Range(0, 3).Count(i => Play.Active("Star1_" + i)));
        Assert.False(Play.Active("Lock2"));
        Assert.Equal(2, GameStatistics.Instance.gamePlayMode);
    }

    [Fact]
    public void NextStopsAtTheLastLevelAndReplayReloads()
    {
        Play.Start();
        PlayerPrefs.SetInt("HighestLevel", 70);
        Play.Run("wait 0.4", "call HomeController ClickStory", "wait 0.6", "call Level70 OnMouseUpAsButton");
        Assert.Equal("Level - 70", Play.Text("TextLevel"));
        Play.Run("call SceneLoader LoadLevel GamePlay", "wait 1.1");
        Win();
        Assert.False(Play.Active("ButtonVictoryVideo"));
        // The video button appears within one 0.1 second wait, so the panel keeps checking ad
        // readiness while it is shown.
        FSDK.Ads.IsRewardedReady = true;
        Play.Run("wait 0.1");
        Assert.True(Play.Active("ButtonVictoryVideo"));
        FSDK.Ads.IsRewardedReady = false;
        Play.Run("call PanelVictory Restart", "wait 0.1");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.False(Play.Active("PanelVictory"));
        Play.Run("wait 1");
        Win();
        // Next from level 70 leaves the current level at 70 and returns to the map.
        Play.Run("call PanelVictory Next", "wait 0.1");
        Assert.Equal(70, GameStatistics.Instance.GetCurrentLevel());
        Assert.Equal("MapChoose", Engine.ActiveScene);
    }

    [Fact]
    public void GameOverCountsTheGemsStopsTheGunsAndLogsTheFail()
    {
        Play.Level();
        Play.Run("wait 2");
        // After two seconds a gun under Scout_1 is shooting; after the death and three seconds no
        // gun under a Scout is.
        Assert.Contains(Engine.FindAll<UbhShotCtrl>(), gun => gun.shooting && gun.transform.parent.name == "Scout_1");
        Play.Run("call Player TakeDamage 100", "wait 0.6");
        Assert.Equal("100", Play.Text("TextLoseGem"));
        Play.Run("wait 3");
        Assert.DoesNotContain(Engine.FindAll<UbhShotCtrl>(), gun => gun.shooting && gun.transform.parent.name.StartsWith("Scout"));
        Assert.Equal("Turn_1", Play.Event("level_fail_event")["level_fail_position_param"]);
        Assert.Equal("level_0001", Play.Event("level_fail_event")["level"]);
        Assert.Equal(1L, Play.Event("level_fail_event")["level_game_mode_event"]);
        Assert.False(Play.Active("ButtonLoseVideo"));
        Play.Run("call PanelLose Restart", "wait 0.1");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        // Back on the lose panel leads to the map, unlike Restart above, which reloads GamePlay.
        Play.Run("wait 1", "call Player TakeDamage 100", "back", "wait 0.1");
        Assert.Equal("MapChoose", Engine.ActiveScene);
    }
}
