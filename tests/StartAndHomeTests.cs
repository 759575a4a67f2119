/*
 * Checks the start sequence and the home screen: the logo, the switch to Home, music and its mute,
 * the home buttons, back and quit, the hidden tap toggle and the Story and Survival routes. Each
 * test walks time forward with "wait" commands and reads the active scene, objects and analytics
 * events.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndHomeTests
{
    [Fact]
    public void LogoShowsThenHomeLoadsAfterPointThreeSeconds()
    {
        Play.Start();
        Assert.True(Play.Active("Logo"));
        // Home loads between 0.25 and 0.35 s after the start.
        Play.Run("wait 0.25");
        Assert.Equal("Init", Engine.ActiveScene);
        Play.Run("wait 0.1");
        Assert.Equal("Home", Engine.ActiveScene);
    }

    [Fact]
    public void HomeMovesInPlaysMusicAndShowsFps()
    {
        Play.Home();
        Play.Run("wait 1.5");
        Assert.Equal(0f, Play.Find<Transform>("TextGalaxy").position.x);
        Assert.Equal(-870f, Play.Find<Transform>("ButtonLeaderBoard").localPosition.y);
        Assert.True(Play.Find<AudioSource>("HomeMusic").isPlaying);
        // The frame label shows 16.7 ms, that is 1000 / 60 for a 60 fps frame.
        Assert.Contains("16.7 ms (60 fps)", Engine.Labels);
    }

    [Fact]
    public void MutedMusicStaysSilent()
    {
        Play.Start();
        // Mute is saved before Home loads, so its music never starts.
        PlayerPrefs.SetInt("MA_musicMute", 1);
        Play.Run("wait 0.4");
        Assert.False(Play.Find<AudioSource>("HomeMusic").isPlaying);
    }

    [Fact]
    public void SettingRateAndLeaderBoardButtons()
    {
        Play.Home();
        Play.Run("call HomeController ClickSetting", "call HomeController ClickRate", "call HomeController ClickLeaderBoard");
        Assert.False(Play.Active("ButtonStart"));
        Assert.Contains("[url] market://details?id=com.os.galaxy.defender", Play.Output.ToString());
        // Each button logs one event carrying its name, in the order clicked.
        Assert.Equal(new object[] { "Setting", "Rate", "LeaderBoard" },
            FirebaseAnalytics.Events.Select(e => e["button_name_param"]).ToArray());
    }

    [Fact]
    public void BackAsksToQuitAndYesQuits()
    {
        Play.Home();
        Play.Run("back");
        Assert.True(Play.Active("PopUpQuitGame"));
        Assert.False(Play.Active("ButtonStart"));
        Play.Run("back");
        Assert.False(Play.Active("PopUpQuitGame"));
        // No closes the quit popup and brings the home buttons back, as a second back does.
        Play.Run("back", "call HomeController ClickButtonNoOnPopUpQuitGame");
        Assert.True(Play.Active("ButtonStart"));
        PlayerPrefs.SetInt("HighestLevel", 4);
        Play.Run("back", "call HomeController QuitGame");
        Assert.True(Engine.QuitRequested);
        // OnApplicationQuit put the selected level back to the highest reached.
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevelSelectByUser"));
    }

    [Fact]
    public void FiveQuickTapsToggleHackMode()
    {
        Play.Home();
        Play.Run("tap", "tap", "tap", "tap", "tap", "wait 0.4");
        Assert.True(GameStatistics.Instance.hack);
        Assert.Equal(500000, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
        PlayerPrefs.SetInt("GALAXY_SHOOTER_COINS", 7);
        // Four taps followed by a 0.4 s pause do not toggle; the next five switch hack off and
        // leave the coins at 7.
        Play.Run("tap", "tap", "tap", "tap", "wait 0.4", "tap", "tap", "tap", "tap", "tap", "wait 0.4");
        Assert.False(GameStatistics.Instance.hack);
        Assert.Equal(7, PlayerPrefs.GetInt("GALAXY_SHOOTER_COINS"));
    }

    [Fact]
    public void StoryAndSurvivalSetTheModeAndLoadTheirScene()
    {
        Play.Home();
        // Story sets normal mode and Home stays on screen until between 0.4 and 0.6 s, when
        // MapChoose loads.
        Play.Run("call HomeController ClickStory", "wait 0.4");
        Assert.Equal(ModeState.NORMAL, GameStatistics.Instance.mode);
        Assert.Equal("Home", Engine.ActiveScene);
        Play.Run("wait 0.2");
        Assert.Equal("MapChoose", Engine.ActiveScene);
        Play.Home();
        Play.Run("call HomeController ClickSurviral", "wait 0.6");
        Assert.Equal(ModeState.ENDLESS, GameStatistics.Instance.mode);
        Assert.Equal("EndlessBoss", Engine.ActiveScene);
    }
}
