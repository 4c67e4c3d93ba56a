/*
 * Registers switchable items under keys and asks to switch by key.
 */
namespace Scripts
{
    public interface ISwitcher<in TKey>
    {
        void Register(TKey key, ISwitchable switchable);

        void Unregister(TKey key, ISwitchable switchable);

        void RequestSwitch(TKey key);
    }
}
