/*
 * Plays the endless mode from the home screen through the Play helper and checks the score, the
 * stored high score, the leaderboard service and the panels shown after death. Survival opens the
 * mode and waits until play has begun. The tests cover a run signed in to the leaderboard and one
 * where sign-in is refused, then editing the player name and replaying. Wait lengths are part of
 * what is tested, since the panels show and slide in over time.
 */
using System.Linq;
using Leaderboard;
using SkyGameKit;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    static void Survival()
    {
        Play.Home();
        Play.Run("call HomeController ClickSurviral", "wait 0.6", "wait 1.1");
    }

    [Fact]
    public void KillsScoreTurnsStartOverAndDeathSendsTheScore()
    {
        Survival();
        Assert.True(GameStatistics.Instance.isLoginPlayfab);
        Play.KillTurn();
        Play.KillTurn();
        Play.KillTurn();
        // 20 + 30 + 50 = 100, the same score later stored as the high score and sent to the
        // leaderboard.
        Assert.Equal(2 * 10 + 3 * 10 + 50, GameStatistics.Instance.scoreOfEndless);
        // After the third turn the waves start over at Turn_1.
        Assert.Equal("Turn_1", ((Object)LevelManagerCore.Instance.GetCurrentWave()).name);
        Assert.Equal(2, LevelManager.aliveEnemy.Count);
        Play.Run("call Player TakeDamage 100");
        Assert.Equal(100, PlayerPrefs.GetInt("EndlessHighscore"));
        Assert.Equal(100, LeaderboardServer.Scores[SystemInfo.deviceUniqueIdentifier]);
        Assert.True(Play.Active("PanelEndless"));
        Assert.False(Play.Active("PanelEndlessScore"));
    }

    [Fact]
    public void NotSignedInTheScorePanelCountsUpAndTheHighScoreOnlyRises()
    {
        Play.Start();
        LeaderboardServer.SignInAllowed = false;
        // Set above the 20 this run scores, so the stored best must stay 500.
        PlayerPrefs.SetInt("EndlessHighscore", 500);
        Play.Run("wait 0.4", "call HomeController ClickSurviral", "wait 1.7");
        Assert.False(GameStatistics.Instance.isLoginPlayfab);
        Play.KillTurn();
        Play.Run("call Player TakeDamage 100", "wait 0.4");
        // The score panel shows between 0.4 and 0.6 seconds after death, in place of PanelEndless.
        Assert.False(Play.Active("PanelEndlessScore"));
        Play.Run("wait 0.2");
        Assert.True(Play.Active("PanelEndlessScore"));
        Assert.False(Play.Active("PanelEndless"));
        Play.Run("wait 1");
        Assert.Equal(500, PlayerPrefs.GetInt("EndlessHighscore"));
        Assert.Equal("500", Play.Text("TextTopScore"));
        Assert.Equal("20", Play.Text("TextEndlessScore"));
    }

    [Fact]
    public void LeaderboardSlidesInAndEditsTheName()
    {
        Survival();
        PlayerPrefs.SetString("UserName", "Ann");
        Play.KillTurn();
        Play.Run("call Player TakeDamage 100", "wait 0.3");
        // The row carries the device identifier, since "Ann" is only in PlayerPrefs and no name
        // has been sent yet.
        Assert.Equal("1. " + SystemInfo.deviceUniqueIdentifier + " 20", Play.Text("Row1"));
        Assert.Equal("2.", Play.Text("Row2"));
        // Rows slide in: row 1 is in place while row 5 is still off, and after a second row 5 is
        // at 0 too.
        Assert.Equal(0f, Engine.Find("Row1", true).transform.localPosition.x);
        Assert.NotEqual(0f, Engine.Find("Row5", true).transform.localPosition.x);
        Play.Run("wait 1");
        Assert.Equal(0f, Engine.Find("Row5", true).transform.localPosition.x);
        Play.Run("call PanelEndless ClickEditUserName");
        Assert.Equal("Ann", Play.Find<UnityEngine.UI.InputField>("InputUserName").text);
        Assert.False(Play.Active("LeaderBoard"));
        Play.Run("call PanelEndless ClickCancel");
        Assert.True(Play.Active("LeaderBoard"));
        Play.Run("call PanelEndless ClickEditUserName", "call InputUserName SetTextWithoutNotify Bob", "call PanelEndless ClickUpdate");
        Assert.Equal("Bob", PlayerPrefs.GetString("UserName"));
        Assert.Equal("Bob", LeaderboardServer.Names[SystemInfo.deviceUniqueIdentifier]);
        Assert.True(Play.Active("LeaderBoard"));
        Play.Run("call PanelEndless ClickReplay", "wait 0.1");
        Assert.Equal("EndlessBoss", Engine.ActiveScene);
        Assert.Equal(0, GameStatistics.Instance.scoreOfEndless);
        Play.Run("wait 1.1", "call Player TakeDamage 100");
        // The lower score leaves the best in place, under the name given since.
        Assert.Equal("1. Bob 20", Play.Text("Row1"));
        // No level start is logged when endless mode is replayed.
        Assert.Null(Play.Event("level_start_event"));
        Play.Run("call PanelEndless ClickHome", "wait 0.1");
        Assert.Equal("Home", Engine.ActiveScene);
    }
}
