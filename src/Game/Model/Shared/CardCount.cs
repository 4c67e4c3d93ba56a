/*
 * How many copies of the card with a given id are held; immutable once built.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardCount
	{
		[SerializeField] private int id;
		[SerializeField] private int count;

		internal CardCount(int id, int count)
		{
			this.id = id;
			this.count = count;
		}
		public int Id
		{
			get { return id; }
		}
		public int Count
		{
			get { return count; }
		}

	}

}
