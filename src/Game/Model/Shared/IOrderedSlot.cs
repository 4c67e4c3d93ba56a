/*
 * Requires implementers to expose a read-only integer Order property.
 */
namespace Game.Model.Shared
{
    public interface IOrderedSlot
    {
        int Order { get; }
    }
}
