/*
 * Three card offers for the shop, sharing one expiry value. They are held in fixed numbered fields
 * rather than an array, so the JSON must use the keys card1, card2 and card3.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailableCardsInShop
	{
		[SerializeField]private long expires;
		[SerializeField]private ShopCard card1;
		[SerializeField]private ShopCard card2;
		[SerializeField]private ShopCard card3;

		internal AvailableCardsInShop(long expires, ShopCard card1, ShopCard card2, ShopCard card3)
		{
			this.expires = expires;
			this.card1 = card1;
			this.card2 = card2;
			this.card3 = card3;
		}
		public long Expires
		{
			get { return expires; }
		}
		public ShopCard Card1
		{
			get { return card1; }
		}
		public ShopCard Card2
		{
			get { return card2; }
		}
		public ShopCard Card3
		{
			get { return card3; }
		}
	}
}
