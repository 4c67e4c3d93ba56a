/*
 * A card in an ordered slot: card id, count and position. It exposes Order through IOrderedSlot,
 * so it can be handled alongside CharmSlot.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardSlot : IOrderedSlot
	{
		[SerializeField] private int id;
		[SerializeField] private int count;
		[SerializeField] private int order;

		internal CardSlot(int id, int count, int order)
		{
			this.id = id;
			this.count = count;
			this.order = order;

		}
		public int Id
		{
			get { return id; }
		}
		public int Count
		{
			get { return count; }
		}
		public int Order
		{
			get { return order; }
		}
	}
}
