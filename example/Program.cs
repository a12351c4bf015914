// The engine's part: starts the leaderboard replacement, registers the game's scenes, loads scene 0
// and plays the game from commands read on standard input, one a line (see README.md).
using System;
using Leaderboard;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        LeaderboardServer server = LeaderboardServer.Start();
        Engine.Notify = Console.WriteLine;
        Scenes.Register(server.BaseUrl);
        Engine.Load(0);
        Engine.Run(0.1f);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string answer = Commands.Execute(line);
            if (answer.Length > 0) Console.WriteLine(answer);
        }
        PlayerPrefs.Save();
        server.Stop();
    }
}
