/*
 * A card's per-level texts plus its top level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardTextCollection
	{
		/// <summary>
		/// Not set by the constructor; only deserialization fills it, so a constructed instance
		/// reports 0.
		/// </summary>
		[SerializeField]private int maxLevel;
		[SerializeField]private List<CardText> texts;


		internal CardTextCollection(List<CardText> texts)
		{
			this.texts = texts;
		}
		public int MaxLevel
		{
			get { return maxLevel; }
		}
		public List<CardText> Texts
		{
			get { return texts; }
		}
	}
}
