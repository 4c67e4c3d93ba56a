/*
 * Badge kinds; None comes first, so it is the default value.
 */
namespace Game.Services
{
    public enum BadgeType
    {
        None,
        Exclamation,
        Number
    }
}
