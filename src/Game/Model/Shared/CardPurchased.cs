/*
 * Outcome of buying a card: a Currency value, the ShopCard bought, and the card's resulting count
 * and progress, grouped so one response carries all of them.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardPurchased
	{
		[SerializeField] private Currency currency;
		[SerializeField] private ShopCard shopCard;
		[SerializeField] private CardCount cardCount;
		[SerializeField] private CardProgress cardProgress;

		internal CardPurchased(Currency currency,ShopCard shopCard,CardCount cardCount,CardProgress cardProgress)
		{
			this.currency = currency;
			this.shopCard = shopCard;
			this.cardCount = cardCount;
			this.cardProgress = cardProgress;
		}
		public Currency Currency
		{
			get { return currency; }
		}
		public ShopCard ShopCard
		{
			get{ return shopCard; }
		}
		public CardCount CardCount
		{
			get{ return cardCount; }
		}
		public CardProgress CardProgress
		{
			get { return cardProgress; }
		}
	}
}
