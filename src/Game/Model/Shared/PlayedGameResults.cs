/*
 * Records the result of one played game: outcome, score, coins, the resulting Currency, XP and
 * trophy states before and after, a pack type with a slot number, and an opponent. The public
 * constructor takes the before and after values as PlayedGameResults_OldState and
 * PlayedGameResults_NewState objects and unpacks them, while the internal one takes each state
 * directly. Both state classes build their XpState and TrophiesState from plain numbers.
 */
using System;
using UnityEngine;

namespace Game.Model.Shared
{
    [Serializable]
    public sealed class PlayedGameResults
    {
        [SerializeField] private GameOutcome outcome;
        [SerializeField] private int score;
        [SerializeField] private int coins;
        [SerializeField] private Currency currency;
        [SerializeField] private XpState xpOld;
        [SerializeField] private XpState xpNew;
        [SerializeField] private TrophiesState trophiesOld;
        [SerializeField] private TrophiesState trophiesNew;
        [SerializeField] private PackType pack;
        /// <summary>
        /// A plain int paired with pack, and nothing here checks it against a range.
        /// </summary>
        [SerializeField] private int slot;
        [SerializeField] private PlayedGameResults_Opponent opponent;

        /// <summary>
        /// Chains to the internal constructor, taking Xp and Trophies from each state and passing
        /// null for the opponent. oldState and newState must not be null, because their properties
        /// are read before the body runs. For example, an old state built with xp 40 and a new
        /// state built with xp 55 end up as XpOld and XpNew.
        /// </summary>
        public PlayedGameResults(GameOutcome outcome, int score, int coins, Currency currency,
            PlayedGameResults_OldState oldState, PlayedGameResults_NewState newState, PackType pack, int slot)
            : this(outcome, score, coins, currency, oldState.Xp, newState.Xp, oldState.Trophies, newState.Trophies, pack, slot, null)
        {
        }

        internal PlayedGameResults(GameOutcome outcome, int score, int coins, Currency currency, XpState xpOld,
            XpState xpNew, TrophiesState trophiesOld, TrophiesState trophiesNew, PackType pack, int slot,
            PlayedGameResults_Opponent opponent)
        {
            this.outcome = outcome;
            this.score = score;
            this.coins = coins;
            this.currency = currency;
            this.xpOld = xpOld;
            this.xpNew = xpNew;
            this.trophiesOld = trophiesOld;
            this.trophiesNew = trophiesNew;
            this.pack = pack;
            this.slot = slot;
            this.opponent = opponent;
        }

        public GameOutcome Outcome => outcome;
        public int Score => score;
        public int Coins => coins;
        public Currency Currency => currency;
        public XpState XpOld => xpOld;
        public XpState XpNew => xpNew;
        public TrophiesState TrophiesOld => trophiesOld;
        public TrophiesState TrophiesNew => trophiesNew;
        public PackType Pack => pack;
        public int Slot => slot;
        public PlayedGameResults_Opponent Opponent => opponent;
    }

    [Serializable]
    public sealed class PlayedGameResults_NewState
    {
        [SerializeField] private XpState xp;
        [SerializeField] private TrophiesState trophies;
        
        /// <summary>
        /// Builds an XpState from xp, xpNext and level and a TrophiesState from trophies and
        /// league, passing null as the last argument of each.
        /// </summary>
        internal PlayedGameResults_NewState(int xp, int xpNext, int level, int trophies, LeagueId league)
        {
            this.xp = new XpState(xp, xpNext, level, null);
            this.trophies = new TrophiesState(trophies, league, null);
        }

        public XpState Xp => xp;
        public TrophiesState Trophies => trophies;
    }

    [Serializable]
    public sealed class PlayedGameResults_OldState
    {
        [SerializeField] private XpState xp;
        [SerializeField] private TrophiesState trophies;
        
        /// <summary>
        /// Uses the same construction as PlayedGameResults_NewState. The two classes have the same
        /// shape but are separate types, so an old state cannot be passed where a new state is
        /// expected.
        /// </summary>
        internal PlayedGameResults_OldState(int xp, int xpNext, int level, int trophies, LeagueId league)
        {
            this.xp = new XpState(xp, xpNext, level, null);
            this.trophies = new TrophiesState(trophies, league, null);
        }

        public XpState Xp => xp;
        public TrophiesState Trophies => trophies;
    }
}
