/*
 * Checks the outward services: analytics events and user properties, game server logs and account
 * updates, remote settings read from a file in the data folder, and small UI parts such as the
 * tutorial, reward icons, the endless score and a demo button. Most tests start with Play.Start
 * and then call the loggers or run game commands.
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using OSNet;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void LevelNamesArePaddedToFourDigits()
    {
        // Level numbers are zero-padded to four digits, and longer numbers keep all their digits.
        Assert.Equal("level_0007", FirebaseLogger.FormatLevelName(7));
        Assert.Equal("level_1012", FirebaseLogger.FormatLevelName(1012));
    }

    [Fact]
    public void PlayTimeIsWholeSecondsSinceTheStartAndMinusOneWithout()
    {
        Play.Start();
        // A start at time 0 counts as no start; the game is a frame in.
        Play.Run("wait 0.1");
        FirebaseLogger.LogLevelStart(7, 1);
        Assert.Equal("level_0007", Play.Event("level_start_event")["level"]);
        Play.Run("wait 2.6");
        FirebaseLogger.LogLevelComplete(7, 1);
        // Play time counts whole seconds from the level start: 2.6 s gives 2.
        Assert.Equal(2L, Play.Event("level_complete_event")["level_play_time_param"]);
        Assert.Equal(7L, Play.Event("level_up")["level"]);
        Assert.Equal("level_0007", FirebaseAnalytics.UserProperties["level_complete_event"]);
        // A second completion with no new start reports -1, as a fail with no start does.
        FirebaseLogger.LogLevelComplete(7, 1);
        Assert.Equal(-1L, Play.Event("level_complete_event")["level_play_time_param"]);
        FirebaseLogger.LogLevelFail(8, "Turn_2", 1);
        Assert.Equal(-1L, Play.Event("level_fail_event")["level_play_time_param"]);
        Assert.Equal("Turn_2", Play.Event("level_fail_event")["level_fail_position_param"]);
    }

    [Fact]
    public void ServerLogsAndTheAccountUpdateReachTheGameServer()
    {
        Play.Start();
        LogManager.LogLevel(3, "HARD", 42, "win");
        LogManager.LogResource("sink", "upgrade", "upgrade_wingman", "gem", 80);
        // Server messages arrive in the order logged: the level log first, then the resource log.
        Assert.Equal(42, ((CSLevelLog)GameServer.Received[0]).duration);
        Assert.Equal("upgrade_wingman", ((CSResourceLog)GameServer.Received[1]).itemId);
        PlayerPrefs.SetString("UserName", "Ann");
        PlayerPrefs.SetInt("HighestLevel", 4);
        GameStatistics stats = GameStatistics.Instance;
        Play.Run("wait 0.1");
        stats.PlusTotalGem(25);
        ClientData sent = (ClientData)GameServer.Last;
        // PlusTotalGem adds 25 to the 100 gems of a fresh save and sends an account update with
        // the saved level and name.
        Assert.Equal(125, sent.gem);
        Assert.Equal(4, sent.currentLevel);
        Assert.Equal("Ann", sent.name);
    }

    [Theory]
    [InlineData("{\"GEM_RECEIVE_WHEN_CLICK_VIDEO_ADS\": 800, \"GEM_BONUS_WHEN_COMPLETE_MISSION\": 70}", 800, 70)]
    [InlineData("{\"GEM_RECEIVE_WHEN_CLICK_VIDEO_ADS\": 0}", 500, 50)]
    [InlineData("{}", 500, 50)]
    public void RemoteSettingsGiveTheRewardsOrTheirDefaults(string json, int reward, int bonus)
    {
        Play.Start();
        // The settings file goes into this run's data folder before the first fetch reads it.
        File.WriteAllText(Path.Combine(Play.DataDir, "remote_settings.json"), json);
        // The defaults hold until the first fetch.
        Engine.Step();
        Assert.Equal(500, GalaxyDataRemote.Instance.GemReceiveWhenClickVideo);
        Assert.Equal(50, GalaxyDataRemote.Instance.GemBonuWhenCompleteMission);
        Play.Run("wait 0.1");
        // Values from the file replace the defaults of 500 and 50; a zero or missing value keeps
        // its default.
        Assert.Equal(reward, GalaxyDataRemote.Instance.GemReceiveWhenClickVideo);
        Assert.Equal(bonus, GalaxyDataRemote.Instance.GemBonuWhenCompleteMission);
    }

    [Fact]
    public void SmallPartsPageShowAndClear()
    {
        Play.Level();
        // Back on the first tutorial page stays there; three Next steps reach the bomb page, which
        // is 500 wide.
        Play.Run("show PanelTutorial", "call PanelTutorial Back");
        UnityEngine.UI.Image page = Play.Find<UnityEngine.UI.Image>("TutorialImage");
        Assert.Equal("tutorial_move", page.sprite.name);
        Play.Run("call PanelTutorial Next", "call PanelTutorial Next", "call PanelTutorial Next");
        Assert.Equal("tutorial_bomb", page.sprite.name);
        Assert.Equal(500f, page.rectTransform.sizeDelta.x);
        Play.Run("call GameUI OnShowVideo", "call PanelShowVideo SetIconSprite 2");
        Assert.Equal("shield", Play.Find<UnityEngine.UI.Image>("RewardIcon").sprite.name);

        Play.Home();
        PlayerPrefs.SetInt("OpenLevel", 4);
        PlayerPrefs.SetInt("Score4", 1234);
        // The endless panel shows the saved score of the open level, 1234 for level 4, and clears
        // it when hidden.
        Play.Run("call HomeController ClickSurviral", "wait 1.7", "call Player TakeDamage 100");
        Assert.Equal("1234", Play.Text("Score"));
        Play.Run("hide PanelEndless");
        Assert.Equal("", Play.Text("Score"));

        Play.Map();
        int clicks = 0;
        Play.Find<DemoButton>("Level1").Click += (sender, e) => clicks++;
        Play.Run("call Level1 OnMouseUpAsButton");
        // The demo button raises its Click event once per mouse-up.
        Assert.Equal(1, clicks);
    }
}
