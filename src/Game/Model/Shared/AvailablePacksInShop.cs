/*
 * The three packs offered in the shop, held in numbered fields that match the JSON keys pack1 to
 * pack3.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class AvailablePacksInShop
	{
		[SerializeField]private AvailablePack pack1;
		[SerializeField]private AvailablePack pack2;
		[SerializeField]private AvailablePack pack3;

		internal AvailablePacksInShop(AvailablePack pack1, AvailablePack pack2, AvailablePack pack3)
		{
			this.pack1 = pack1;
			this.pack2 = pack2;
			this.pack3 = pack3;
		}
		public AvailablePack Pack1
		{
			get { return pack1; }
		}
		public AvailablePack Pack2
		{
			get { return pack2; }
		}
		public AvailablePack Pack3
		{
			get { return pack3; }
		}
	}
}
