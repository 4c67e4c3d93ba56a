/*
 * The whole shop listing, grouped into cards, packs, coins and gems, plus a list of special
 * offers; GameModel caches one of these in ShopSpec.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailableOffers
	{
		[SerializeField]private AvailableCardsInShop cards;
		[SerializeField]private AvailablePacksInShop packs;
		[SerializeField]private AvailableCoinsInShop coins;
		[SerializeField]private AvailableGemsInShop gems;
		[SerializeField]private List<OfferSpec> offers;

		internal AvailableOffers(AvailableCardsInShop cards, AvailablePacksInShop packs, AvailableCoinsInShop coins, AvailableGemsInShop gems, List<OfferSpec> offers)
		{
			this.cards = cards;
			this.packs = packs;
			this.coins = coins;
			this.gems = gems;
			this.offers = offers;
		}
		public AvailableCardsInShop Cards
		{
			get { return cards; }
		}
		public AvailablePacksInShop Packs
		{
			get { return packs; }
		}
		public AvailableCoinsInShop Coins
		{
			get { return coins; }
		}
		public AvailableGemsInShop Gems
		{
			get { return gems; }
		}
		public IList<OfferSpec> Offers
		{
			get { return offers; }
		}
		/// <summary>
		/// Replaces only the list reference and leaves the other groups untouched. Callers still
		/// holding the old list from Offers do not see the new one.
		/// </summary>
		public void UpdateOffers(List<OfferSpec> offers)
		{
			this.offers = offers;
		}
	}
}
