using Game.Model.Shared;

namespace Game.Model.Client
{
    /// <summary>
    /// A powerup as the player has it: its static data and the owned state from the server. Not
    /// serializable on purpose, so an unset [SerializeField] Powerup stays null.
    /// </summary>
    public sealed class Powerup
    {
        public Powerup(PowerupData data)
        {
            Data = data;
        }

        public PowerupData Data { get; private set; }

        public int Amount { get; private set; }

        public bool Unlocked { get; private set; }

        public int UnlockLvl { get; private set; }

        public int RestockAmount { get; private set; }

        public SingleCurrencyPrice RestockPrice { get; private set; }

        public void Update(PowerupQuantity quantity)
        {
            Unlocked = quantity.Unlocked;
            UnlockLvl = quantity.UnlockLvl;
            Amount = quantity.Amount;
            RestockAmount = quantity.RestockAmount;
            RestockPrice = quantity.RestockPrice;
        }

        /// <summary>
        /// Unlocks it locally, ahead of the server's next state (a level-up's unlocks).
        /// </summary>
        public void Unlock()
        {
            Unlocked = true;
        }
    }
}
