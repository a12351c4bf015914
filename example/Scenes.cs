// Registers the game's scenes by build index and name; each builder lays out just the objects the
// scene's scripts look up, wired as the engine's scene would be.
using UnityEngine;

public static partial class Scenes
{
    public static string LeaderboardUrl;

    public static void Register(string leaderboardUrl)
    {
        LeaderboardUrl = leaderboardUrl;
        Engine.RegisterScene(0, "Start", BuildStart);
        Engine.RegisterScene(1, "Menu", BuildMenu);
        Engine.RegisterScene(2, "LevelSelection", BuildLevelSelection);
        Engine.RegisterScene(3, "Mission", BuildMission);
        Engine.RegisterScene(4, "Game", BuildGame);
        Engine.RegisterScene(5, "Shop", BuildShop);
        Engine.RegisterScene(6, "Lottery", BuildLottery);
    }
}
