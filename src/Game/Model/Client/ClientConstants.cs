/*
 * Declares client enums for language, currency, card rarity and state, categories, defense kinds
 * and shop slots, plus IEnumMap, a lookup keyed by a raw int or by a struct key implementing
 * IConvertible.
 */
using System;

namespace Game.Model.Client
{
	public interface IEnumMap<in TKey, out TValue> where TKey : struct, IConvertible
	{
		TValue Get(int id);
		TValue Get(TKey id);

		bool Contains(int id);
		bool Contains(TKey id);
	}

	public enum DisplayLanguage
	{
		English = 1,
		Turkish = 2
	}

	public enum CurrencyType
	{
		Coins = 1,
		Gems = 2,

	}

	public enum CardRarity
	{
		Common = 1,
		Rare = 2,
		Epic = 3
	}

	public enum CardState
    {
        Owned = 0,
        NotOwned = 1,
        Locked = 2
    }

    public enum Category { Players, Trophies, Matches, Club, Fans, Coaches }

    public enum DefenseType { None, Protect, Duplicate, Reflect }

    /// <summary>
	/// This enum is used to index shop items in the Shop, passed between server and client
    /// </summary> 
	public enum ShopItemSlot
	{
		/// <summary>
		/// The tens digit gives the item kind (1 cards, 2 packs, 3 coins, 4 gems) and the units
		/// digit the position, e.g. Gems4 is 44.
		/// </summary>
		Card1 = 11,
		Card2 = 12,
		Card3 = 13,
		Pack1 = 21,
		Pack2 = 22,
		Pack3 = 23,
		Coins1 = 31,
		Coins2 = 32,
		Coins3 = 33,
		Gems1 = 41,
		Gems2 = 42,
		Gems3 = 43,
		Gems4 = 44,
		Gems5 = 45,
		Gems6 = 46		
	}
}
