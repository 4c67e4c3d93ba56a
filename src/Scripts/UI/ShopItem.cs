/*
 * Shows one shop tile: its title, amount, item picture and price. Init fills the tile from
 * ShopItemData. Subclasses can call UpdatePrices later to refresh only the amount and price. A tap
 * goes to the ShopItemManager found in Start, which receives the virtual OnPurchase as its
 * callback, so subclasses decide what a tap does.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Game.Model.Client;
using JetBrains.Annotations;
using Game.Services;
using Game.Localization;

namespace Scripts.UI
{
	public class ShopItem : MonoBehaviour 
	{
		private const string TAG = "ShopItem";

		/// <summary>
		/// Sent with each tap so the manager can tell which tile it came from.
		/// </summary>
		public ShopItemSlot slot;

		[Header("Prefab Bindings")]
		public Text Title;
		public Image Item;
		public Text Amount;
		public GameObject PriceCurrencyLayout;
		public Text CurrencyPrice;
		public Image CurrencyIcon;
		/// <summary>
		/// Overwritten by both Init and UpdatePrices, so the value set in the inspector only lasts
		/// until the first of those calls.
		/// </summary>
		public bool UsesFormattedPrice;
		public Text FormattedPrice;

		protected ShopItemManager manager;
		private GameObject itemCopy;

		protected readonly Game.Model.GameModel gameModel = Game.Services.Services.Current.GameModel;
		protected readonly Game.Services.GameManager gameManager = Game.Services.Services.Current.GameManager;

		protected virtual void Start() 
		{
			// OnTap depends on this lookup; it uses the first ShopItemManager found among loaded
			// objects.
			manager = FindObjectOfType<ShopItemManager>();
		}

		public void Init(ShopItemData data) 
		{
			if (data.FormattedTitle != LocalizedString.Undefined) 
			{
				Title.gameObject.SetActive(true);
				Title.text = data.FormattedTitle.Get();
			} else
			{
				Title.gameObject.SetActive(false);
			}
			 
			// The text is set even when hidden; for example, Amount 1 hides the label, while 5
			// shows "5".
			Amount.gameObject.SetActive(data.Amount > 1);
			Amount.text = data.Amount.ToString();

			if (data.ItemPrefab != null) {
				// Each Init call replaces the copy under Item that the previous call made.
				if (itemCopy != null) Destroy(itemCopy);
				itemCopy = Instantiate(data.ItemPrefab, Item.transform, false);
				// The image is turned off so only the prefab copy shows, unless the sprite branch
				// below turns it back on.
				Item.enabled = false;
			}

			// If the data has both a prefab and a sprite, the image is enabled again and the
			// sprite shows along with the copy.
			if (data.ItemSprite != null) {
				Item.sprite = data.ItemSprite;
				Item.enabled = true;
			}
				

  
			UsesFormattedPrice = data.UsesFormattedPrice;


			CurrencyIcon.sprite = data.Price.Type.GetCurrencyIcon ();


			CurrencyIcon.gameObject.SetActive(!UsesFormattedPrice);
			CurrencyPrice.gameObject.SetActive(!UsesFormattedPrice);
			FormattedPrice.gameObject.SetActive(UsesFormattedPrice);
			// Both price labels get the same raw number, and the flag above decides which one is
			// visible.
			FormattedPrice.text = CurrencyPrice.text = "" + data.Price.Price;


		}

		[UsedImplicitly]
		public virtual void OnTap() 
		{
			manager.OnTap(slot, OnPurchase);
		}

		protected virtual void OnPurchase() 
		{

		}

		/// <summary>
		/// Unlike Init, this formats the amount with FormatAsLargeNumber and takes a price that is
		/// already formatted; it leaves the title and picture as they are.
		/// </summary>
		protected void UpdatePrices(int amount, string price, bool usesFormattedPrice )
		{
			UsesFormattedPrice = usesFormattedPrice;

			Amount.gameObject.SetActive(amount > 1);
			Amount.text = amount.FormatAsLargeNumber();
			CurrencyIcon.gameObject.SetActive(!UsesFormattedPrice);
			CurrencyPrice.gameObject.SetActive(!UsesFormattedPrice);
			FormattedPrice.gameObject.SetActive(UsesFormattedPrice);
			FormattedPrice.text = CurrencyPrice.text = price;
		}

	}
}
