using Game.Model.Shared;
using Game.Services;

namespace Scripts.UI
{
	/// <summary>
	/// A gems tile of the shop, bought through the store; the result comes back through
	/// ShopItemManager.OnPurchaseCompleted.
	/// </summary>
	public class ShopGemsItem : ShopItem
	{
		private ShopGems gems;

		public void UpdateData(ShopGems gems)
		{
			this.gems = gems;
			// The store's localized price; "---" while the catalogue lacks the product, as ShopOffer.
			var product = Services.Current.PurchaseManager.GetProduct(gems.IapId);
			UpdatePrices(gems.RewardGems, product != null ? product.metadata.localizedPriceString : "---", true);
		}

		protected override void OnPurchase()
		{
			Services.Current.PurchaseManager.BuyProductID(gems.IapId, null);
		}
	}
}
