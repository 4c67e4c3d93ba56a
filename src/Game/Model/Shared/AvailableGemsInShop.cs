/*
 * Six gem bundles for the shop, read by JsonUtility from the keys gems1 to gems6. Like the coin
 * list, the size is fixed by its fields rather than by a collection.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailableGemsInShop
	{
		[SerializeField]private ShopGems gems1;
		[SerializeField]private ShopGems gems2;
		[SerializeField]private ShopGems gems3;
		[SerializeField]private ShopGems gems4;
		[SerializeField]private ShopGems gems5;
		[SerializeField]private ShopGems gems6;

		internal AvailableGemsInShop(ShopGems gems1, ShopGems gems2, ShopGems gems3, ShopGems gems4, ShopGems gems5, ShopGems gems6)
		{
			this.gems1 = gems1;
			this.gems2 = gems2;
			this.gems3 = gems3;
			this.gems4 = gems4;
			this.gems5 = gems5;
			this.gems6 = gems6;
		}

		public ShopGems Gems1
		{
			get { return gems1; }
		}
		public ShopGems Gems2
		{
			get { return gems2; }
		}
		public ShopGems Gems3
		{
			get { return gems3; }
		}
		public ShopGems Gems4
		{
			get { return gems4; }
		}
		public ShopGems Gems5
		{
			get { return gems5; }
		}
		public ShopGems Gems6
		{
			get { return gems6; }
		}
	}
}
