/*
 * Outcome of upgrading a card: a Currency value, the card's progress and text, and XP before and
 * after. The XP pair has the same (old, new) shape that GameModel.UpdateXp takes.
 */
using UnityEngine;
using System;

namespace Game.Model.Shared
{
	[System.Serializable]
	public sealed class CardUpgraded
	{
		[SerializeField] private Currency currency;
		[SerializeField] private CardProgress card;
		[SerializeField] private CardText text;
		[SerializeField] private XpState xpOld;
		[SerializeField] private XpState xpNew;

		internal CardUpgraded(Currency currency,CardProgress card,CardText text,XpState xpOld,XpState xpNew)
		{
			this.currency = currency;
			this.card = card;
			this.text = text;
			this.xpOld = xpOld;
			this.xpNew = xpNew;
		}
		public Currency Currency
		{
			get{ return currency; }
		}
		public CardProgress Card
		{
			get { return card; }
		}
		public CardText Text
		{
			get { return text; }
		}
		public XpState XpOld
		{
			get { return xpOld; }
		}
		public XpState XpNew
		{
			get { return xpNew; }
		}
	}
}
