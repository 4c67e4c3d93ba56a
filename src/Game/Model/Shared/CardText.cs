/*
 * The text shown for a card at one level, fixed once constructed.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardText
	{
		[SerializeField]
		private int level;

		[SerializeField]
		private string text;

		internal CardText(int level,string text)
		{
			this.level = level;
			this.text = text;
		}
		public int Level
		{
			get { return level; }
		}
		public string Text
		{
			get { return text; }
		}
	}
}
