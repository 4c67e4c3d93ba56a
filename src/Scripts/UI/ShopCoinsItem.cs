using Game.Localization;
using Game.Model.Client;
using Game.Model.Shared;
using Game.Services;
using UnityEngine;

namespace Scripts.UI
{
	/// <summary>
	/// A coins tile of the shop: coins bought with gems, flown into the header once bought.
	/// </summary>
	public class ShopCoinsItem : ShopItem
	{
		private ShopCoins coins;

		public void UpdateData(ShopCoins coins)
		{
			this.coins = coins;
			CurrencyIcon.sprite = CurrencyType.Gems.GetCurrencyIcon();
			UpdatePrices(coins.RewardCoins, coins.PriceGems.FormatAsLargeNumber(), false);
		}

		protected override void OnPurchase()
		{
			var services = Services.Current;
			gameManager.BuyCoinsPack(coins.Id, () =>
			{
				// The slot's position (Coins1..3) sets the emitting level and the sound, as the gem
				// tiles' pairs do in ShopItemManager.
				var level = (int)slot % 10;
				services.UnityServices.Header.StartEmittingCoins(coins.RewardCoins, Item.transform, Vector3.zero, gameObject, level);
				var sounds = gameModel.GameSounds;
				services.SoundManager.PlaySFX(level == 1 ? sounds.StoreGold1 : level == 2 ? sounds.StoreGold2 : sounds.StoreGold3);
			}, () =>
				services.UnityServices.ShowGetMorePopup(LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS.Get(),
					LocalizedString.GET_MORE.Get(), true, () => { }, () => { }));
		}
	}
}
