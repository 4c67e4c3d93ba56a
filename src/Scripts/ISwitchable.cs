/*
 * Hooks called when an item is switched to or from.
 */
namespace Scripts
{
    public interface ISwitchable
    {
        void OnSwitchedTo();
        void OnSwitchedFrom();
    }
}
