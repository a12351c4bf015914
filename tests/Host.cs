// Starts the game as the example does, for each test: a fresh engine, no saved progress, the scenes
// the example registers, and the example's own commands to play it.
using System.Collections.Generic;
using Leaderboard;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
    static LeaderboardServer server;
    /// <summary>What the engine passed on to the host: loads, URLs, ads, quit.</summary>
    public static readonly List<string> Notes = new List<string>();

    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Notes.Clear();
        Engine.Notify = Notes.Add;
        if (server == null) server = LeaderboardServer.Start();
        Scenes.Register(server.BaseUrl);
        Engine.Load(0);
        Engine.Run(0.1f);
    }

    public static string Do(string command) { return Commands.Execute(command); }

    public static GameObject Find(string name)
    {
        foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
        return null;
    }

    public static T Find<T>(string name) { return Find(name).GetComponent<T>(); }
}
