/*
 * Applies currency and pack slot updates that arrive as JSON strings.
 */
namespace Game.Model
{
	public interface IGameModelUpdater
	{
		void UpdateCurrency(string jsonData);
        void UpdatePackSlot(string jsonData);
	}
}
