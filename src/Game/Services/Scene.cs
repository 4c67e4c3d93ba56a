/*
 * Scenes the game can show, numbered from Loading at zero; None is minus one, outside that range.
 */
namespace Game.Services
{
    public enum Scene
    {
        None = -1,

        Loading = 0,
        Home = 1,
        Quiz = 2,
        Powerups = 3,
        Shop = 4,
        Museum = 5,
        Leaderboards = 6,
        Settings = 7,
        Nickname = 8,
        Results = 9,
        PackOpening = 10,
        Mentor = 11,
        Leagues = 12,
        Competitions = 13,
        Debug = 14,
        ParentHome = 15,
    }
}
