/*
 * How many of one charm are held, keyed by CharmId; immutable once built.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CharmCount
	{
		[SerializeField] private CharmId id;
		[SerializeField] private int count;

		internal CharmCount(CharmId id, int count)
		{
			this.id = id;
			this.count = count;
		}
		public CharmId Id
		{
			get { return id; }
		}
		public int Count
		{
			get { return count; }
		}

	}

}
