/*
 * Game areas that in-game notifications are tied to.
 */
namespace Game.Services
{

    public enum IngameNotificationLocation
    {
        Museum,
        Powerups,
        Shop,
        Mentors,
        Achievements,
        Settings
    }
}
