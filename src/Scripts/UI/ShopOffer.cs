/*
 * Shows one timed pack offer. UpdateData shows the offer's coin and gem amounts and the store's
 * localized price, or "---" when PurchaseManager has no product for the IAP id. It then starts a
 * countdown to offer.Expires and shows the panel. A tap goes through ShopItemManager.OnOfferTap,
 * which calls OnPurchase to buy the product. ShopItemManager handles the result through its
 * purchase-completed handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Model.Client;
using JetBrains.Annotations;
using Game.Services;
using Game.Localization;
using Game.Model;
using UnityEngine.Purchasing;
using Game.Model.Shared;

namespace Scripts.UI
{
	public class ShopOffer : MonoBehaviour 
	{
		private const string TAG = "ShopOffer";

		public Text Price;
		public Text CoinsAmount;
		public Text GemsAmount;
		public RealTimeCountdown Timer;

		private ShopItemManager manager;

		private readonly GameModel gameModel = Game.Services.Services.Current.GameModel;
		private readonly GameManager gameManager = Game.Services.Services.Current.GameManager;

		private OfferSpec offer;
		private string offerId;

		void Start() 
		{
			manager = FindObjectOfType<ShopItemManager>();
		}

		public void UpdateData(OfferSpec offer) 
		{
			this.offer = offer;
			// Set by UpdateData; OnTap does nothing until UpdateData has run.
			this.offerId = "" + offer.OfferId;


			CoinsAmount.text = "" + offer.PackOffer.Currency.Coins;
			GemsAmount.text = "" + offer.PackOffer.Currency.Gems;


			PurchaseManager purchaseManager = Game.Services.Services.Current.PurchaseManager;

			Product product = purchaseManager.GetProduct (offer.IapId);

			if (product != null) {
				Price.text =  product.metadata.localizedPriceString;
			} else {
				Price.text =  "---";
			}

			if (offerId != null) {
				// Starts the countdown toward offer.Expires; ShopItemManager's OnElapsed handler
				// then asks for new shop data.
				Timer.SetSpecialCharactersSize (28);
				Timer.IsRunning = true;
				Timer.SetTimer (offer.Expires);
				Timer.gameObject.SetActive (true);
				gameObject.SetActive (true);
			}

		}

		[UsedImplicitly]
		public void OnTap() 
		{
			if (offerId != null) {
				manager.OnOfferTap(OnPurchase);
			}
		}

		public void OnPurchase() 
		{
			// No callback is passed; ShopItemManager reacts through its OnPurchaseCompleted
			// subscription instead.
			Services.Current.PurchaseManager.BuyProductID(offer.IapId, null);
		
		}

	}
}
