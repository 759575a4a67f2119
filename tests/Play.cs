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

    public static T Find<T>(string name) => Engine.Find(name, true).GetComponent<T>();

    public static bool Active(string name) => Engine.Find(name, true).activeInHierarchy;
}
