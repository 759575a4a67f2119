using System;
using System.IO;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does, in a fresh data folder, and keeps what it prints.
/// </summary>
public static class Play
{
    public static StringWriter Output = new StringWriter();
    public static string DataDir;

    /// <summary>Starts at Init; a restart keeps the saved data of the last start.</summary>
    public static void Start(bool restart = false)
    {
        if (!restart)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "galaxy-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
        }
        Environment.SetEnvironmentVariable("GALAXY_DATA_DIR", DataDir);
        Engine.Reset();
        FirebaseAnalytics.Events.Clear();
        OSNet.GameServer.Received.Clear();
        Leaderboard.LeaderboardServer.SignInAllowed = true;
        Leaderboard.LeaderboardServer.Scores.Clear();
        Leaderboard.LeaderboardServer.Names.Clear();
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.RegisterAll();
        Engine.Start("Init");
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    /// <summary>Start, then on to the scene reached by the given commands.</summary>
    public static void Home() { Start(); Run("wait 0.4"); }

    /// <summary>Home, Story, then the map.</summary>
    public static void Map() { Home(); Run("call HomeController ClickStory", "wait 0.6"); }

    /// <summary>The map, level 1, then the level until its first turn is out.</summary>
    public static void Level(string scene = "GamePlay") { Map(); Run("call Level1 OnMouseUpAsButton", "call SceneLoader LoadLevel " + scene, "wait 1.1"); }

    /// <summary>Every alive enemy dies, then a little time passes for the next turn.</summary>
    public static void KillTurn()
    {
        foreach (SkyGameKit.BaseEnemy enemy in SkyGameKit.LevelManager.aliveEnemy.ToArray())
            enemy.Die();
        Run("wait 0.1");
    }

    public static LoggedEvent Event(string name) => FirebaseAnalytics.Events.FindLast(e => e.Name == name);

    public static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;

    public static int Saved(string key) => SaveInfoController.Instance.GetGameInfoWithInteger(key);

    public static T Find<T>(string name) => Engine.Find(name, true).GetComponent<T>();

    public static bool Active(string name) => Engine.Find(name, true).activeInHierarchy;
}
