using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;

namespace Scripts.UI
{
	/// <summary>
	/// A card tile of the shop: one copy of the card the server offers, bought with coins or gems.
	/// </summary>
	public class ShopCardsItem : ShopItem
	{
		private ShopCard shopCard;

		public void UpdateData(ShopCard shopCard)
		{
			this.shopCard = shopCard;
			var card = gameModel.Cards.Get(shopCard.Card);
			Title.gameObject.SetActive(true);
			Title.text = card.Title.Get();
			Item.sprite = card.MainSprite;
			Item.enabled = true;

			// A price with gems is a gem price, as CurrencyPrice reads it.
			var gems = shopCard.PriceOne.Gems > 0;
			CurrencyIcon.sprite = (gems ? CurrencyType.Gems : CurrencyType.Coins).GetCurrencyIcon();
			UpdatePrices(shopCard.Available, (gems ? shopCard.PriceOne.Gems : shopCard.PriceOne.Coins).FormatAsLargeNumber(), false);
		}

		protected override void OnPurchase()
		{
			var gems = shopCard.PriceOne.Gems > 0;
			// GameManager has already applied the new balance and card progress; the tile shows the
			// copies left.
			gameManager.BuyCardItem(shopCard.Id, purchased => UpdateData(purchased.ShopCard), () =>
				Services.Current.UnityServices.ShowGetMorePopup(
					(gems ? LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS : LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_COINS).Get(),
					LocalizedString.GET_MORE.Get(), gems, () => { }, () => { }));
		}
	}
}
