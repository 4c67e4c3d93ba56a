/*
 * A charm in an ordered slot: charm id, count and position. Like CardSlot, it exposes Order
 * through IOrderedSlot.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CharmSlot : IOrderedSlot
	{
		[SerializeField] private CharmId id;
		[SerializeField] private int count;
		[SerializeField] private int order;

		internal CharmSlot(CharmId id, int count, int order)
		{
			this.id = id;
			this.count = count;
			this.order = order;

		}
		public CharmId Id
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
