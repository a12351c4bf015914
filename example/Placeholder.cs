public static partial class Scenes
{
    static void BuildStart() { }
    static void BuildMenu() { }
    static void BuildLevelSelection() { }
    static void BuildMission() { }
    static void BuildGame() { }
    static void BuildShop() { }
    static void BuildLottery() { }
}
