/*
 * Asset holding the full card list, indexed after load by id and grouped by category, league and
 * rarity. OnLoad rebuilds all four views from the serialized list and must run before Contains,
 * Get or the groupings are used.
 */
using System.Collections.Generic;
using Commons.Unity;
using UnityEngine;

namespace Game.Model.Client
{
    [CreateAssetMenu]
    public sealed class CardMap : ScriptableObject, IEnumMap<int, Card>
    {

        [SerializeField]
        List<Card> cards;

        readonly IDictionary<int, Card> cardsMap = new Dictionary<int, Card>(80);

        public IList<Card> AllCards { get { return cards; } }

        public IDictionary<Category, ICollection<Card>> ByCategory;

        public IDictionary<Shared.LeagueId, ICollection<Card>> ByLeague;

        public IDictionary<CardRarity, ICollection<Card>> ByRarity;

        public bool Contains(int cardId)
        {
            return this.cardsMap.ContainsKey(cardId);
        }

        public Card Get(int cardId)
        {
            // Id 0 means no card and returns null; any other id missing from the map throws
            // KeyNotFoundException.
            if (cardId == 0)
            {
                return null;
            }
            return this.cardsMap[cardId];
        }

        internal void OnLoad()
        {
            cardsMap.Clear();

            foreach (var card in cards)
            {
                // A repeated card id throws from Dictionary.Add.
                cardsMap.Add(card.Id, card);
            }

            ByCategory = cards.GroupBy(card => card.Category);
            ByLeague = cards.GroupBy(card => card.LeagueId);
            ByRarity = cards.GroupBy(card => card.Rarity);
        }

        public void ResetCardProgress()
        {
            // With progress set to null, each card reports NotOwned, or Locked when its league is
            // beyond the player's.
            foreach (var card in cards)
            {
                card.UpdateProgress(null);
            }
        }
    }
}
