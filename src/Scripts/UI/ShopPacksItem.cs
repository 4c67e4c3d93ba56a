using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;

namespace Scripts.UI
{
	/// <summary>
	/// A pack tile of the shop; GameManager opens the bought pack in PackOpening itself.
	/// </summary>
	public class ShopPacksItem : ShopItem
	{
		private AvailablePack pack;

		public void UpdateData(AvailablePack pack)
		{
			this.pack = pack;
			Item.sprite = pack.Type.GetSprite();
			Item.enabled = true;
			Title.gameObject.SetActive(true);
			Title.text = pack.League.ToLocalizedString().Get();

			// A price with gems is a gem price, as CurrencyPrice reads it.
			var gems = pack.Price.Gems > 0;
			CurrencyIcon.sprite = (gems ? CurrencyType.Gems : CurrencyType.Coins).GetCurrencyIcon();
			UpdatePrices(1, (gems ? pack.Price.Gems : pack.Price.Coins).FormatAsLargeNumber(), false);
		}

		protected override void OnPurchase()
		{
			var gems = pack.Price.Gems > 0;
			gameManager.BuyPackItem(pack.Id, rewardPack => { }, () =>
				Services.Current.UnityServices.ShowGetMorePopup(
					(gems ? LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS : LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_COINS).Get(),
					LocalizedString.GET_MORE.Get(), gems, () => { }, () => { }));
		}
	}
}
