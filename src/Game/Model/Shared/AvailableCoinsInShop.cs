/*
 * Six coin bundles for the shop, each in its own numbered field matched by JsonUtility to the keys
 * coins1 to coins6. The count is fixed at six: adding a bundle takes a new field, a constructor
 * parameter and a property.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailableCoinsInShop
	{
		[SerializeField]private ShopCoins coins1;
		[SerializeField]private ShopCoins coins2;
		[SerializeField]private ShopCoins coins3;
		[SerializeField]private ShopCoins coins4;
		[SerializeField]private ShopCoins coins5;
		[SerializeField]private ShopCoins coins6;

		internal AvailableCoinsInShop(ShopCoins coins1, ShopCoins coins2, ShopCoins coins3, ShopCoins coins4, ShopCoins coins5, ShopCoins coins6)
		{
			this.coins1 = coins1;
			this.coins2 = coins2;
			this.coins3 = coins3;
			this.coins4 = coins4;
			this.coins5 = coins5;
			this.coins6 = coins6;
		}
		public ShopCoins Coins1
		{
			get { return coins1; }
		}
		public ShopCoins Coins2
		{
			get { return coins2; }
		}
		public ShopCoins Coins3
		{
			get { return coins3; }
		}
		public ShopCoins Coins4
		{
			get { return coins4; }
		}
		public ShopCoins Coins5
		{
			get { return coins5; }
		}
		public ShopCoins Coins6
		{
			get { return coins6; }
		}
	}
}
