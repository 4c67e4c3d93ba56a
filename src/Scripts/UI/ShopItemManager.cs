/*
 * Drives the shop screen. On enable it binds each fixed tile to its slot data from ShopItems, then
 * RefreshShopData builds the server-driven parts from gameModel.ShopSpec: three timed pack offers
 * and rows of cards, packs, coins and gems. A row shows only when its data is complete. When a
 * countdown runs out, new shop data is requested after a delay, and GameManager's OnShopRefreshed
 * callback runs OnEnable again to rebuild everything. Finished purchases either play a gem effect
 * and a sound, or hide the bought offer and open pack opening. A scene flag can make the screen
 * scroll to a section after it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Game.Model.Client;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;
using Game.Services;
using System.Linq;
using Game.Model.Shared;
using DG.Tweening;
using Scripts.Tutorial;
using Game.Localization;

namespace Scripts.UI
{
	public class ShopItemManager : MultiScene
	{
		[Header("Scene Bindings")]
		public Text TitleText;

		public ShopOffer WelcomePack;
		public ShopOffer EventPack;
		public ShopOffer WeekendPack;

		public ScrollRect ScrollView;
		public RectTransform ScrollContent;

		[Header("Cards")]
		public GameObject CardsLayout;
		public RealTimeCountdown CardsTimer;
		public ShopCardsItem Cards1, Cards2, Cards3;

		[Header("Packs")]
		public GameObject PacksLayout;
		public ShopPacksItem Packs1, Packs2, Packs3;

		[Header("Coins")]
		public GameObject CoinsLayout;
		public ShopCoinsItem Coins1, Coins2, Coins3;

		[Header("Gems")]
		public GameObject GemsLayout;
		public ShopGemsItem Gems1, Gems2, Gems3, Gems4, Gems5, Gems6;

        

		private readonly Game.Model.GameModel gameModel = Game.Services.Services.Current.GameModel;
		private readonly Game.Services.GameManager gameManager = Game.Services.Services.Current.GameManager;
		/// <summary>
		/// Rebuilt on each OnEnable; OnPurchaseCompleted indexes it with the purchase's 1-based
		/// OfferIndex minus one.
		/// </summary>
		private ShopGemsItem[] Gems;

		private ShopItems ShopItems;
		private HeaderScript headerScript;
		private float lastUpdateTime;

		protected override void Awake() 
		{
			base.Awake();

			ShopItems = Game.Services.Services.Current.GameModel.ShopItems;
			TitleText.text = LocalizedString.SHOP.Get();

			headerScript = Game.Services.Services.Current.UnityServices.Header;

			// Each offer timer and the cards timer react the same way when they run out: they stop
			// their countdown and schedule a delayed server fetch.
			WelcomePack.Timer.OnElapsed = 
				() => { 
					WelcomePack.Timer.IsRunning = false;

					GetShopDataFromServer ();
				};

			EventPack.Timer.OnElapsed = 
				() => { 
					EventPack.Timer.IsRunning = false;

					GetShopDataFromServer ();
				};

			WeekendPack.Timer.OnElapsed = 
				() => { 
					WeekendPack.Timer.IsRunning = false;

					GetShopDataFromServer ();
				};

			CardsTimer.OnElapsed = () =>
			{
				CardsTimer.IsRunning = false;
				GetShopDataFromServer ();
			};
		}

		/// <summary>
		/// Runs on activation and again from OnShopDataRefreshed. OnShopRefreshed is assigned with
		/// "=", so only this handler is held.
		/// </summary>
		protected void OnEnable() 
		{
			gameManager.OnShopRefreshed = OnShopDataRefreshed;

			// Hidden first; RefreshShopData shows again only the offers that are present in the
			// current spec.
			WelcomePack.gameObject.SetActive(false);
			EventPack.gameObject.SetActive(false);
			WeekendPack.gameObject.SetActive(false);

			// Packs, coins and gems get their static slot data here; cards are filled only in
			// RefreshShopData.
			Packs1.Init(ShopItems.GetDataForSlot(ShopItemSlot.Pack1));
			Packs2.Init(ShopItems.GetDataForSlot(ShopItemSlot.Pack2));
			Packs3.Init(ShopItems.GetDataForSlot(ShopItemSlot.Pack3));

			Coins1.Init(ShopItems.GetDataForSlot(ShopItemSlot.Coins1));
			Coins2.Init(ShopItems.GetDataForSlot(ShopItemSlot.Coins2));
			Coins3.Init(ShopItems.GetDataForSlot(ShopItemSlot.Coins3));

			Gems1.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems1));
			Gems2.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems2));
			Gems3.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems3));
			Gems4.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems4));
			Gems5.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems5));
			Gems6.Init(ShopItems.GetDataForSlot(ShopItemSlot.Gems6));
			Gems = new ShopGemsItem[] {
				Gems1,
				Gems2,
				Gems3,
				Gems4,
				Gems5,
				Gems6,
			};

			RefreshShopData();

			// Removing before adding keeps a single subscription even though OnEnable can run many
			// times while the screen is active.
			Game.Services.Services.Current.PurchaseManager.OnPurchaseCompleted -= OnPurchaseCompleted;
			Game.Services.Services.Current.PurchaseManager.OnPurchaseCompleted += OnPurchaseCompleted;


			var tutorial = TutorialScript.Current;
			if (tutorial != null) {
				tutorial.OnSceneEnter(Game.Services.Scene.Shop);
			}

			if (this.scrollRoutine != null)
				StopCoroutine(scrollRoutine);

			// The flag is set by StartScrollRoutine or by callers such as SpecialOfferButton, and
			// ScrollRoutine clears it.
			if (!string.IsNullOrEmpty(Game.Services.SceneManager.ScenesFlag))
				this.scrollRoutine = StartCoroutine (ScrollRoutine ());
				
		}

		protected void OnDisable() 
		{
			// Cleared so a shop refresh does not re-run OnEnable while the screen is inactive.
			gameManager.OnShopRefreshed = null;
			Game.Services.Services.Current.PurchaseManager.OnPurchaseCompleted -= OnPurchaseCompleted;
			Game.Services.Services.Current.UnityServices.Header.DisableEmitters ();
			if (this.scrollRoutine != null)
				StopCoroutine(scrollRoutine);

		}

		void OnShopDataRefreshed (AvailableOffers shopSpec)
		{
			// The spec argument is not read; RefreshShopData reads gameModel.ShopSpec instead.
			OnEnable ();
		}
		void Update() 
		{
			var realTime = Time.realtimeSinceStartup;

			if (realTime - lastUpdateTime > 0.1f) {
				lastUpdateTime = realTime;
			}
		}

		private Coroutine scrollRoutine;
		public void StartScrollRoutine(string scenesFlag)
		{
			Game.Services.SceneManager.ScenesFlag = scenesFlag;
			this.scrollRoutine = StartCoroutine (ScrollRoutine ());

		}
		/// <summary>
		/// Forces a canvas update and waits 0.2 s so layout positions are current. It then computes
		/// how far the content must move for the target section to reach the top of the view, with
		/// a margin of 50 for coins and 150 for gems; "ShowShopOffer" scrolls to 0. The flag is
		/// cleared so later enables do not scroll again.
		/// </summary>
		IEnumerator ScrollRoutine()
		{
			Canvas.ForceUpdateCanvases ();
			yield return new WaitForSeconds (0.2f);
			float targetY = 0;
			if (Game.Services.SceneManager.ScenesFlag.Equals("ShowShopCoins")) {
				targetY = ScrollView.transform.InverseTransformPoint (ScrollContent.position).y - ScrollView.transform.InverseTransformPoint (CoinsLayout.transform.position).y - 50;
			} else if (Game.Services.SceneManager.ScenesFlag.Equals("ShowShopGems")) {
				targetY = ScrollView.transform.InverseTransformPoint (ScrollContent.position).y - ScrollView.transform.InverseTransformPoint (GemsLayout.transform.position).y - 150;
			} else if (Game.Services.SceneManager.ScenesFlag.Equals("ShowShopOffer")) {
				targetY = 0;
			} else {
				yield return null;
			}
			Game.Services.SceneManager.ScenesFlag = string.Empty;
			// Tweens only the y of anchoredPosition from its current value to targetY over 0.66 s
			// with an OutCubic ease, and keeps x at 0.
			DOTween.To (value => ScrollContent.anchoredPosition = new Vector3 (0, value), ScrollContent.anchoredPosition.y, targetY, 0.66f).SetEase(Ease.OutCubic);
		
			yield return null;
		}

		void GetShopDataFromServer()
		{
            // The fetch waits 5 seconds and uses the variant without callbacks; the rebuild comes
            // through OnShopRefreshed.
            Services.Current.UnityServices.ScheduleActionWithDelay(5f, gameManager.GetShopFromServerWithoutCallbacks);
        }

        void RefreshShopData() 
		{
			AvailableOffers data = gameModel.ShopSpec.Value;
			WelcomePack.gameObject.SetActive(false);
			EventPack.gameObject.SetActive(false);
			WeekendPack.gameObject.SetActive(false);



			// Only offers with one of the three known types and a non-null PackOffer are shown. If
			// two offers share a type, the later one overwrites the panel.
			foreach (OfferSpec offer in data.Offers) {


				if ((offer.Type == Game.Services.GameManager.OFFER_WELCOME_PACK_1)
					&& (offer.PackOffer != null)) {
					WelcomePack.UpdateData(offer);
					WelcomePack.gameObject.SetActive(true);
				} else if ((offer.Type ==  Game.Services.GameManager.OFFER_EVENT_PACK_1)
					&& (offer.PackOffer != null)) {
					EventPack.UpdateData(offer);
					EventPack.gameObject.SetActive(true);
				} else if ((offer.Type ==  Game.Services.GameManager.OFFER_WEEKEND_PACK_1)
					&& (offer.PackOffer != null)) {
					WeekendPack.UpdateData(offer);
					WeekendPack.gameObject.SetActive(true);
				}
			}

			// The cards row needs all three cards non-null with a non-zero Card; otherwise both
			// the row and its timer are hidden.
			if (data.Cards != null
				&& data.Cards.Card1 != null && data.Cards.Card1.Card != 0
				&& data.Cards.Card2 != null && data.Cards.Card2.Card != 0
				&& data.Cards.Card3 != null && data.Cards.Card3.Card != 0) 
			{
				CardsLayout.SetActive(true);
				// When this countdown runs out, the handler set in Awake schedules a server fetch.
				CardsTimer.SetTimer (data.Cards.Expires);
				CardsTimer.IsRunning = true;
				CardsTimer.gameObject.SetActive (true);
				Cards1.UpdateData(data.Cards.Card1);
				Cards2.UpdateData(data.Cards.Card2);
				Cards3.UpdateData(data.Cards.Card3);
			} else {
				CardsTimer.gameObject.SetActive (false);
				CardsLayout.SetActive(false);
			}

			// A single zero Id among the three packs hides the whole row; coins below follow the
			// same rule.
			if (data.Packs != null
				&& data.Packs.Pack1.Id != 0
				&& data.Packs.Pack2.Id != 0
				&& data.Packs.Pack3.Id != 0) {
				PacksLayout.SetActive(true);
				Packs1.UpdateData(data.Packs.Pack1);
				Packs2.UpdateData(data.Packs.Pack2);
				Packs3.UpdateData(data.Packs.Pack3);
			} else {
				PacksLayout.SetActive(false);
			}

			if (data.Coins != null
				&& data.Coins.Coins1.Id != 0
				&& data.Coins.Coins2.Id != 0
				&& data.Coins.Coins3.Id != 0) {
				CoinsLayout.SetActive(true);
				Coins1.UpdateData(data.Coins.Coins1);
				Coins2.UpdateData(data.Coins.Coins2);
				Coins3.UpdateData(data.Coins.Coins3);
			} else {
				CoinsLayout.SetActive(false);
			}

            
			// The row shows if any of the six entries is non-null, and UpdateGemsData then hides
			// each slot that is empty. For example, only Gems1 and Gems4 set gives a visible row
			// with two tiles.
			if (data.Gems != null) {
                List<ShopGems> gemsArray = new List<ShopGems>()
                {
                    data.Gems.Gems1, data.Gems.Gems2, data.Gems.Gems3,
                    data.Gems.Gems4, data.Gems.Gems5, data.Gems.Gems6
                };
                // If Gems exists but all six entries are null, the gems row is hidden.
                if (gemsArray.Any(item => item != null))
				{
                    GemsLayout.SetActive(true);
                    UpdateGemsData(Gems1, data.Gems.Gems1);
				    UpdateGemsData(Gems2, data.Gems.Gems2);
				    UpdateGemsData(Gems3, data.Gems.Gems3);
				    UpdateGemsData(Gems4, data.Gems.Gems4);
				    UpdateGemsData(Gems5, data.Gems.Gems5);
				    UpdateGemsData(Gems6, data.Gems.Gems6);
                }
                else
                {
                    GemsLayout.SetActive(false);
                }



			} else {
				GemsLayout.SetActive(false);
			}
		}

		/// <summary>
		/// A slot is hidden when its data is null or its Id is 0.
		/// </summary>
		private void UpdateGemsData(ShopGemsItem gemsItem, ShopGems gemsData) {

			if (gemsData != null && gemsData.Id != 0) {
				gemsItem.UpdateData(gemsData);
				gemsItem.gameObject.SetActive(true);
			} else {
				gemsItem.gameObject.SetActive(false);
			}

		}

		public void OnTap(ShopItemSlot slot, Action purchased) 
		{
			// Runs the tile's callback right away, with nothing in between.
			purchased.Invoke();
		}

		public void OnOfferTap(Action purchased)
		{
			purchased.Invoke();
		}

		public void RefreshOffers()
		{
			// On success the layout is rebuilt from gameModel.ShopSpec; the failure callback does
			// nothing.
			gameManager.GetOffers(offers => RefreshShopData(), reason => {});
		}

		/// <summary>
		/// Handles purchase results from PurchaseManager. For "gems_offer", the data is JSON for
		/// GemPurchase. Any other type is compared with the three offer types.
		/// </summary>
		private void OnPurchaseCompleted(string iapId, string purchaseType, string data) 
		{
			
			if (purchaseType == "gems_offer") 
			{
				var purchase = JsonUtility.FromJson<GemPurchase>(data);

               
		
				// OfferIndex is 1-based. For example, OfferIndex 3 gives gemPack 2, which selects
				// Gems3, passes 3 to the emitter and plays StoreGold2.
				int gemPack = purchase.OfferIndex - 1;
				ShopGemsItem gemsItem = Gems[gemPack];


				// Gems fly out from the tile's second child.
				headerScript.StartEmittingGems(purchase.AwardedGems, gemsItem.transform.GetChild (1), Vector3.zero, gemsItem.gameObject,gemPack + 1);

				// Sounds come in pairs: slots 0–1 play StoreGold1, 2–3 play StoreGold2 and 4–5
				// play StoreGold3.
				switch(gemPack) {
					case 0:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold1);
						break;
					case 1:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold1);
						break;
					case 2:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold2);
						break;
					case 3:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold2);
						break;
					case 4:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold3);
						break;
					case 5:
						Game.Services.Services.Current.SoundManager.PlaySFX (Game.Services.Services.Current.GameModel.GameSounds.StoreGold3);
						break;
					default:
						break;
				}

			} 
			else 
			{
				

				// The bought offer's panel is hidden at once; an unknown type hides nothing.
				ShopOffer shopOffer = null;

				if (purchaseType == GameManager.OFFER_WELCOME_PACK_1) {
					shopOffer = WelcomePack;
				} else if (purchaseType == GameManager.OFFER_EVENT_PACK_1) {
					shopOffer = EventPack;
				} else if (purchaseType == GameManager.OFFER_WEEKEND_PACK_1) {
					shopOffer = WeekendPack;
				}

				if (shopOffer != null) {
					shopOffer.gameObject.SetActive(false);
				}

				if (gameModel.PendingRewardPack != null) {
					Game.Services.SceneManager sceneManager = Game.Services.Services.Current.SceneManager;
					// Switches to pack opening only if that scene is not already current, passing
					// Home as the second scene argument.
					if (sceneManager.CurrentScene != Game.Services.Scene.PackOpening) {
						sceneManager.ChangeScene (Game.Services.Scene.PackOpening, Game.Services.Scene.Home, false);
					}
				}

			}

		}
	}
}
