/*
 * Lets listeners of type T subscribe and unsubscribe; contravariant in T.
 */
namespace Commons
{
    public interface Publisher<in T>
    {
        void Subscribe(T listener);
        void UnSubscribe(T listener);
    }
}
