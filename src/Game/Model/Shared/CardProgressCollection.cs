/*
 * Serializable wrapper so JsonUtility can read a list of CardProgress from a "cards" field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardProgressCollection
	{
		[SerializeField]private List<CardProgress> cards;

		internal CardProgressCollection(List<CardProgress> cards)
		{
			this.cards = cards;
		}
		public List<CardProgress> Cards
		{
			get { return cards; }
		}
	}
}
