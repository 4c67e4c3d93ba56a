/*
 * Holds the English text for each LocalizedString key the game shows, kept in one shared static
 * dictionary, along with a helper that turns an integer into its English ordinal form. The static
 * constructor creates the dictionary and then fills it through LoadStrings. The runtime runs that
 * constructor once, before any member is first accessed, so callers reading Strings see it fully
 * loaded. Every entry is added with Add, so each key may appear only once; a repeated key throws
 * during type initialisation and makes the whole class unusable. Some texts are templates with
 * numbered placeholders, line breaks or inline tags, which the caller must fill or render.
 */
using System.Collections.Generic;

namespace Game.Localization
{
	/// <summary>
	/// Static only, so there are no instances. All state lives in the single Strings table, which
	/// is built on first use and shared by every caller for the life of the process.
	/// </summary>
	public static class EnglishLocalization
	{
		/// <summary>
		/// Maps each key to its English text. readonly fixes only the reference; the dictionary
		/// itself can still be changed by any caller through the IDictionary interface. Reading
		/// with the indexer throws KeyNotFoundException for a key that LoadStrings never added,
		/// while TryGetValue returns false instead.
		/// </summary>
		public static readonly IDictionary<LocalizedString, string> Strings;

		/// <summary>
		/// The runtime calls this once, before Strings or FormatAsOrdinalNumber is first used, so
		/// no caller can see a half-filled table. An exception thrown here shows up as
		/// TypeInitializationException on every later access to the class.
		/// </summary>
		static EnglishLocalization()
		{
			// Must come before LoadStrings, which adds straight into this field; if the two steps
			// were swapped, the first Add would hit a null reference.
			Strings = new Dictionary<LocalizedString, string>();
			// Every entry goes in during type initialisation, so the table has its final content
			// before any caller can reach it, and later lookups never overlap with loading.
			LoadStrings();
		}

		/// <summary>
		/// Formats the given number as an ordinal number.  
		/// </summary>
		/// <remarks>
		/// These are numbers like 1st(first), 2nd(second), 3rd(third), 4th(fourth) etc.
		/// </remarks>
		/// <param name="number"> A non-negative number.  </param>
		/// <returns> 
		/// The ordinal string for the given number. 
		/// 1 -> 1st
		/// 2 -> 2nd
		/// 11 -> 11th
		/// 521-> 521st
		/// </returns>
		public static string FormatAsOrdinalNumber(int number)
		{
			// Keeping only the last two digits lets one check cover every hundred: 111, 212 and
			// 1013 reduce to 11, 12 and 13. In C# the remainder keeps the sign of the dividend, so
			// a negative input gives a negative remainder, matches no case below and ends in "th";
			// for example, -1 gives "-1th".
			int mod100 = number % 100;
			// Numbers ending in 11, 12 or 13 take "th" even though their last digit is 1, 2 or 3.
			// For example, 112 gives mod100 = 12 and returns "112th", not "112nd". The range
			// reaches 19, but 14 to 19 would get "th" from the default branch anyway, so only 11
			// to 13 change the result.
			if(mod100 >= 11 && mod100 <= 19)
				return number + "th";
			
			// Outside the teens, the last digit alone picks the suffix. For example, 521 gives
			// mod100 = 21, then 21 % 10 = 1, so "521st"; 42 gives 2 and "42nd".
			switch(mod100 % 10)
			{
				// Reached only for final digits 1, 2 and 3 outside the 11 to 19 band, so 1, 21 and
				// 101 all end in "st" while 11 and 111 were caught earlier.
				case 1:
					return number + "st";
				case 2:
					return number + "nd";
				case 3:
					return number + "rd";
				// Final digits 0 and 4 to 9 all end in "th": 7 gives "7th", and 100 gives mod100 =
				// 0 and so "100th".
				default:
					return number + "th";
			}
		}

		/// <summary>
		/// Fills Strings in one pass. The order of the Add calls does not affect lookups; only the
		/// rule that each key appears once matters, while values may repeat under different keys.
		/// Templates with {0} or {1} are filled by position in string.Format style. "\n" splits a
		/// text over lines, and angle-bracket size or color tags need a renderer that reads them,
		/// or they show as plain characters.
		/// </summary>
		private static void LoadStrings()
		{
			// Gives Undefined an entry so that looking it up returns an empty string instead of
			// throwing KeyNotFoundException.
			Strings.Add(LocalizedString.Undefined, string.Empty);

			// Empty and the three Reserved keys also map to empty text, so they resolve without
			// error but display nothing.
			Strings.Add(LocalizedString.Empty, string.Empty);
			Strings.Add(LocalizedString.Reserved1, string.Empty);
			Strings.Add(LocalizedString.Reserved2, string.Empty);
			Strings.Add(LocalizedString.Reserved3, string.Empty);

			// The mixed-case and upper-case forms are separate keys with separate values. The
			// table does no case conversion, so each spelling needs its own entry.
			Strings.Add(LocalizedString.PackSlot, "Pack Slot");
			Strings.Add(LocalizedString.PACK_SLOT, "PACK SLOT");
			Strings.Add(LocalizedString.TUTORIAL_LEAGUE, "TUTORIAL LEAGUE");
			Strings.Add(LocalizedString.TALENT_LEAGUE, "TALENT LEAGUE");
			Strings.Add(LocalizedString.CONTENDER_LEAGUE, "CONTENDER LEAGUE");
			Strings.Add(LocalizedString.RISING_STAR_LEAGUE, "RISING STAR LEAGUE");
			Strings.Add(LocalizedString.FIRST_LEAGUE, "FIRST LEAGUE");
			Strings.Add(LocalizedString.STAR_LEAGUE, "STAR LEAGUE");
			Strings.Add(LocalizedString.LEGENDARY_LEAGUE, "LEGENDARY LEAGUE");
			Strings.Add(LocalizedString.PowerupHelp, "HELP");
			Strings.Add(LocalizedString.Powerup50_50, "50/50");
			Strings.Add(LocalizedString.PowerupRetry, "RETRY");
			Strings.Add(LocalizedString.PowerupFreeze, "FREEZE");
			Strings.Add(LocalizedString.PowerupBlackout, "BLACKOUT");
			Strings.Add(LocalizedString.PowerupRush, "RUSH");
			Strings.Add(LocalizedString.PowerupProtect, "PROTECT");
			Strings.Add(LocalizedString.PowerupDuplicate, "DUPLICATE");
			Strings.Add(LocalizedString.PowerupMirror, "MIRROR");
			Strings.Add(LocalizedString.MUSEUM, "MUSEUM");
			Strings.Add(LocalizedString.POWERUPS, "POWER-UPS");
			Strings.Add(LocalizedString.HOME, "HOME");
			Strings.Add(LocalizedString.LEADERBOARDS, "LEADERBOARDS");
			Strings.Add(LocalizedString.RANKS, "RANKS");
			Strings.Add(LocalizedString.SHOP, "SHOP");
			Strings.Add(LocalizedString.CARDS, "CARDS");
			Strings.Add(LocalizedString.PACKS, "PACKS");
			Strings.Add(LocalizedString.COINS, "COINS");
			Strings.Add(LocalizedString.GEMS, "GEMS");
			Strings.Add(LocalizedString.APP_NAME, "CALDADOR Quiz");
			Strings.Add(LocalizedString.COINS_PACK_SMALL, "SMALL PACK OF COINS");
			// Each _FORMATTED variant has the same words as the key just before it, with a line
			// break that splits the label over two lines; a change to one wording should be
			// matched in its pair.
			Strings.Add(LocalizedString.COINS_PACK_SMALL_FORMATTED, "SMALL PACK\nOF COINS");
			Strings.Add(LocalizedString.COINS_PACK_MEDIUM, "MEDIUM PACK OF COINS");
			Strings.Add(LocalizedString.COINS_PACK_MEDIUM_FORMATTED, "MEDIUM PACK\nOF COINS");
			Strings.Add(LocalizedString.COINS_PACK_LARGE, "LARGE PACK OF COINS");
			Strings.Add(LocalizedString.COINS_PACK_LARGE_FORMATTED, "LARGE PACK\nOF COINS");
			Strings.Add(LocalizedString.GEMS_PACK_SMALL, "SMALL PACK OF GEMS");
			Strings.Add(LocalizedString.GEMS_PACK_SMALL_FORMATTED, "SMALL PACK\nOF GEMS");
			Strings.Add(LocalizedString.GEMS_PACK_MEDIUM, "MEDIUM PACK OF GEMS");
			Strings.Add(LocalizedString.GEMS_PACK_MEDIUM_FORMATTED, "MEDIUM PACK\nOF GEMS");
			Strings.Add(LocalizedString.GEMS_PACK_LARGE, "LARGE PACK OF GEMS");
			Strings.Add(LocalizedString.GEMS_PACK_LARGE_FORMATTED, "LARGE PACK\nOF GEMS");
			Strings.Add(LocalizedString.SPECIAL_OFFER, "SPECIAL OFFER");
			Strings.Add(LocalizedString.NEW_CARDS_WILL_APPEAR_IN, "NEW CARDS WILL APPEAR IN");
			Strings.Add(LocalizedString.THIS_LIMITED_OFFER_IS_A_ONE_TIME_PURCHASE, "THIS LIMITED OFFER IS A ONE TIME PURCHASE");
			Strings.Add(LocalizedString.COMMON, "COMMON");
			Strings.Add(LocalizedString.RARE, "RARE");
			Strings.Add(LocalizedString.EPIC, "EPIC");
			Strings.Add(LocalizedString.COMMON_CARD, "COMMON CARD");
			Strings.Add(LocalizedString.RARE_CARD, "RARE CARD");
			Strings.Add(LocalizedString.EPIC_CARD, "EPIC CARD");
			Strings.Add(LocalizedString.COMMON_PACK, "COMMON PACK");
			Strings.Add(LocalizedString.RARE_PACK, "RARE PACK");
			Strings.Add(LocalizedString.EPIC_PACK, "EPIC PACK");
			// These labels end in a colon, so they read as captions with a value shown after them
			// rather than as standalone text.
			Strings.Add(LocalizedString.CONTAINS_AT_LEAST, "CONTAINS AT LEAST:");
			Strings.Add(LocalizedString.UNLOCKING_TAKES, "UNLOCKING TAKES:");
			Strings.Add(LocalizedString.TIME_LEFT, "TIME LEFT:");
			Strings.Add(LocalizedString.NEW, "NEW");
			Strings.Add(LocalizedString.NEW_CARD, "NEW CARD");
			Strings.Add(LocalizedString.UPGRADE_AVAILABLE, "UPGRADE AVAILABLE");
			Strings.Add(LocalizedString.POWERUP, "POWER-UP");
			Strings.Add(LocalizedString.ASSIST_POWERUP, "ASSIST POWER-UP");
			Strings.Add(LocalizedString.ATTACK_POWERUP, "ATTACK POWER-UP");
			Strings.Add(LocalizedString.DEFENSE_POWERUP, "DEFENCE POWER-UP");
			Strings.Add(LocalizedString.BY_CATEGORY, "BY CATEGORY");
			Strings.Add(LocalizedString.BY_LEAGUE, "BY LEAGUE");
			Strings.Add(LocalizedString.BY_RARITY, "BY RARITY");
			Strings.Add(LocalizedString.OK, "OK");
			Strings.Add(LocalizedString.CANCEL, "CANCEL");
			Strings.Add(LocalizedString.CONTINUE, "CONTINUE");
			Strings.Add(LocalizedString.RETRY, "RETRY");
			Strings.Add(LocalizedString.BACK, "BACK");
			Strings.Add(LocalizedString.SCREEN_NICKNAME_TITLE, "CHOOSE YOUR NICKNAME");
			Strings.Add(LocalizedString.SCREEN_NICKNAME_CREATE_PROFILE, "CREATE YOUR PROFILE");
			Strings.Add(LocalizedString.SCREEN_NICKNAME_PLACEHOLDER, "Enter your nickname");
			// The size tag enlarges only the first phrase; the "\n" then starts a second line at
			// normal size.
			Strings.Add(LocalizedString.SCREEN_NICKNAME_MESSAGE, "<size=88>CHOOSE THE NAME</size>\nYOU WANT TO BE KNOWN FOR");
			Strings.Add(LocalizedString.SCREEN_NICKNAME_NAME_TAKEN, "This nickname is already taken. Please choose a different one.");
			// This text gives length and character limits in words only; nothing in this class
			// enforces them.
			Strings.Add(LocalizedString.SCREEN_NICKNAME_INVALID_NAME, "The nickname should contain 3-15 characters. Allowed A-Z or 0-9.");
			Strings.Add(LocalizedString.GLOBAL, "GLOBAL");
			Strings.Add(LocalizedString.LOCAL, "LOCAL");
			Strings.Add(LocalizedString.FRIENDS, "FRIENDS");
			Strings.Add(LocalizedString.LEGENDARY, "LEGENDARY");
			Strings.Add(LocalizedString.PLAY, "PLAY");
			// Takes two placeholders filled in order; formatting with 3 and 7 gives "QUESTION
			// 3/7".
			Strings.Add(LocalizedString.QUESTION_X0_OF_X1, "QUESTION {0}/{1}");
			Strings.Add(LocalizedString.THEME, "THEME:");
			Strings.Add(LocalizedString.TIME, "TIME:");
			Strings.Add(LocalizedString.SECONDS, "SECONDS");
			Strings.Add(LocalizedString.CONGRATULATIONS, "CONGRATULATIONS!");
			Strings.Add(LocalizedString.YOU_WON, "YOU WON");
			Strings.Add(LocalizedString.DRAW, "DRAW");
			Strings.Add(LocalizedString.YOU_LOST, "YOU LOST");
			Strings.Add(LocalizedString.BETTER_LUCK_NEXT_TIME, "BETTER LUCK NEXT TIME");
			// {0} is the only placeholder; formatting with 40 gives "40 more points to LEVEL UP".
			Strings.Add(LocalizedString.X_MORE_POINTS_TO_LEVEL_UP, "{0} more points to LEVEL UP");
			Strings.Add(LocalizedString.SHARE, "SHARE");
			Strings.Add(LocalizedString.TRAINING_PROGRESS, "TRAINING PROGRESS");
			Strings.Add(LocalizedString.TO_UNLOCK_MULTIPLAYER_GAMES, "TO UNLOCK MULTIPLAYER GAMES");
			Strings.Add(LocalizedString.I_AGREE, "I AGREE");
			Strings.Add(LocalizedString.PREVIOUS_SEASON, "PREVIOUS SEASON");
			Strings.Add(LocalizedString.NEW_SEASON_BEGINS, "NEW SEASON BEGINS");
			// Takes one number in {0}; formatting with 3000 gives "...all your trophies above 3000
			// have been converted...", and the "\n" puts the closing phrase on a line of its own.
			Strings.Add(LocalizedString.NEW_SEASON_LEGENDARY_MESSAGE, "You have reached the legendary league in this season so all your trophies above {0} have been converted into Legendary Trophies.\nNicely done!");
			// {0} comes just before "place", so it reads correctly when filled with an ordinal
			// from FormatAsOrdinalNumber: 2 becomes "2nd" and the text begins "You've reached 2nd
			// place". {1} takes the trophy total as a plain number.
			Strings.Add(LocalizedString.NEW_SEASON_NORMAL_MESSAGE, "You've reached {0} place in the previous season. You've accumulated {1} trophies. Congratulations!");
			Strings.Add(LocalizedString.ARCHIVE, "ARCHIVE");
			// The "\n" breaks after the number, so formatting with 4 puts "SEASON 4" on one line
			// and "IS COMPLETED" on the next.
			Strings.Add(LocalizedString.NEW_SEASON_TITLE, "SEASON {0}\nIS COMPLETED");
			Strings.Add(LocalizedString.RANK, "RANK");
			Strings.Add(LocalizedString.TROPHY_SCORE, "TROPHY SCORE");
			Strings.Add(LocalizedString.CLAIM_SEASON_REWARDS_TEXT, "CLAIM SEASON REWARDS");
			Strings.Add(LocalizedString.SEASON_ENDS_IN, "SEASON END IN");
			// The tip keys run in a numbered sequence, and each number needs its own entry,
			// because an indexer lookup of a key with no entry throws.
			Strings.Add(LocalizedString.MENTOR_TIP_1, "Don't forget to use your power-ups");
			Strings.Add(LocalizedString.MENTOR_TIP_2, "You have 15 seconds to select an answer");
			Strings.Add(LocalizedString.MENTOR_TIP_3, "Assist power-ups can help you answer correctly");
			Strings.Add(LocalizedString.MENTOR_TIP_4, "Defence power-ups deflect opponent attacks");
			Strings.Add(LocalizedString.MENTOR_TIP_5, "Attack power-ups disprupt your opponent");
			Strings.Add(LocalizedString.MENTOR_TIP_6, "The last question awards double points");
			Strings.Add(LocalizedString.MENTOR_TIP_7, "You can win up to 20 points for a correct answer to each of the first six questions");
			Strings.Add(LocalizedString.MENTOR_TIP_8, "Win quiz battles to win more trophies, coins and reward packs");
			Strings.Add(LocalizedString.MENTOR_TIP_9, "If your reward pack slots are full, a win will get you more trophies but no pack");
			Strings.Add(LocalizedString.MENTOR_TIP_10, "A perfect win is when you get all seven answers correct");
			Strings.Add(LocalizedString.MENTOR_TIP_11, "The more trophies you gain, the higher your ranking on the Leaderboards.");
			Strings.Add(LocalizedString.MENTOR_TIP_12, "You can use three power-ups per question - one of each type");
			Strings.Add(LocalizedString.MENTOR_TIP_13, "Use your power-ups to help you win the quiz battle");
			Strings.Add(LocalizedString.MENTOR_TIP_14, "Change your mentor by selecting your current one on the home screen");
			Strings.Add(LocalizedString.MENTOR_TIP_15, "Unlock more mentors by winning more quizzes");
			Strings.Add(LocalizedString.MENTOR_TIP_16, "Unlocking levels can reward you with new mentors");
			Strings.Add(LocalizedString.MENTOR_TIP_17, "Mentors reward different quiz bonuses - choose your favourite");
			Strings.Add(LocalizedString.MENTOR_TIP_18, "Speed counts! Answer quickly, but also correctly");
			Strings.Add(LocalizedString.MENTOR_TIP_19, "There are six different question themes: Players, Managers, Matches, Seasons, Club and Fans");
			Strings.Add(LocalizedString.MENTOR_TIP_20, "Study the card topics carefully in your Quiz Rivals museum. It will help you win quizzes");
			Strings.Add(LocalizedString.MENTOR_TIP_21, "Upgrading cards in the museum unlocks new parts of the topic's story, expanding your knowledge");
			Strings.Add(LocalizedString.MENTOR_TIP_22, "There are seven leagues to climb: Tutorial, Talent, Contender, Rising Star, First, Star and Legendary leagues");
			Strings.Add(LocalizedString.MENTOR_TIP_23, "Winning quizzes rewards packs. Packs contain card topics. Earn them all to increase your CALDADOR Knowledge");
			Strings.Add(LocalizedString.MENTOR_TIP_24, "Earn as many card topics as possible to learn answers to questions in the quizzes");
			Strings.Add(LocalizedString.MENTOR_TIP_25, "Become a legendary fan by winning as many quizzes as possible");
			Strings.Add(LocalizedString.MENTOR_TIP_26, "Climb the leaderboards by winning quiz battles against your rivals");
			Strings.Add(LocalizedString.MENTOR_TIP_27, "Invite your friends to play and login with Facebook to create your own 'Friends' leaderboard");
			Strings.Add(LocalizedString.MENTOR_TIP_28, "Select your player Avatar to view your statistics");
			Strings.Add(LocalizedString.MENTOR_TIP_29, "You can purchase additional card packs, gems or coins in the Shop");
			Strings.Add(LocalizedString.MENTOR_TIP_30, "Stop your opponent from answering for a few seconds with the Freeze power-up");
			Strings.Add(LocalizedString.MENTOR_TIP_31, "Remove the answers from your opponent's view for a few seconds with the Blackout power-up");
			Strings.Add(LocalizedString.MENTOR_TIP_32, "Block your opponent's power-up by using Protect");
			Strings.Add(LocalizedString.MENTOR_TIP_33, "Earn and learn: win quiz battles to collect different cards, unlock stories and gain further knowledge!");
			Strings.Add(LocalizedString.MENTOR_TIP_34, "We love you Nordaza! We do! Oh, Nordaza we love you!");
			Strings.Add(LocalizedString.MENTOR_TIP_35, "Card topics to unlock include: Steven Gerrard, Jürgen Klopp, 2004-05 season, v Dortmund 2016, Captains and popular Chants & Songs");
			Strings.Add(LocalizedString.MENTOR_TIP_36, "Card topics to unlock include: Kenny Dalglish, Bill Shankly, the ’85-86 double, v Real Madrid 2009, The No.7 shirt and Famous Flags & Banners");
			Strings.Add(LocalizedString.MENTOR_TIP_37, "Question topics range from CALDADOR’s foundation in 1892, right up to the present day!");
			Strings.Add(LocalizedString.NO_INTERNET, "Check your internet connection");
			Strings.Add(LocalizedString.CONNECTING_TO_THE_GAME, "Connecting to the game...");
			Strings.Add(LocalizedString.SEARCHING_FOR_A_MATCH, "SEARCHING FOR A MATCH");
			Strings.Add(LocalizedString.WAITING_FOR_THE_OPPONENT, "Waiting for the opponent...");
			Strings.Add(LocalizedString.LEAVE_QUEUE, "LEAVE QUEUE");
			Strings.Add(LocalizedString.NO_MATCH, "Looks like there are no opponents at this time. Please wait or try in the evening after 7pm.");
			Strings.Add(LocalizedString.NO_COMPETITION, "NO COMPETITION");
			Strings.Add(LocalizedString.CURRENT_COMPETITION, "CURRENT COMPETITION");
			Strings.Add(LocalizedString.LAST_COMPETITION, "LAST COMPETITION");
			Strings.Add(LocalizedString.PREVIOUS_COMPETITION, "PREVIOUS COMPETITION");
			Strings.Add(LocalizedString.COMPETITION_DESCRIPTION_NORMAL, "JOIN THE COMPETITION AND COMPETE FOR TOP REWARDS");
			Strings.Add(LocalizedString.COMPETITION_DESCRIPTION_TEAMS, "PLAY FOR EPIC REWARDS. DOUBLE GEMS IF YOUR TEAM WINS!");
			Strings.Add(LocalizedString.GOAL, "GOAL");
			Strings.Add(LocalizedString.REWARDS, "REWARDS");
			Strings.Add(LocalizedString.STARTS_IN, "STARTS IN");
			Strings.Add(LocalizedString.ENDS_IN, "ENDS IN");
			Strings.Add(LocalizedString.AVAILABLE_FOR, "AVAILABLE FOR");
			Strings.Add(LocalizedString.CLAIM_YOUR_REWARDS, "CLAIM YOUR REWARDS");
			Strings.Add(LocalizedString.NO_REWARDS, "NO REWARDS");
			Strings.Add(LocalizedString.ALREADY_CLAIMED, "ALREADY CLAIMED");
			Strings.Add(LocalizedString.PHYSICAL_REWARDS_AVAILABLE, "PHYSICAL REWARDS AVAILABLE");
			Strings.Add(LocalizedString.THE_COMPETITION_HAS_ENDED, "THE COMPETITION HAS ENDED");
			Strings.Add(LocalizedString.JOIN, "JOIN");
			Strings.Add(LocalizedString.FREE, "FREE");
			Strings.Add(LocalizedString.DO_YOU_WANT_TO, "DO YOU WANT TO");
			Strings.Add(LocalizedString.JOIN_THE_COMPETITION, "JOIN THE COMPETITION?");
			Strings.Add(LocalizedString.COMPETITION_IN_PROGRESS, "COMPETITION IN PROGRESS");
			Strings.Add(LocalizedString.COMPLETE_GAMES_WITH_A_PERFECT_WIN, "COMPLETE GAMES WITH A PERFECT WIN");
			Strings.Add(LocalizedString.WIN_GAMES, "WIN GAMES");
			Strings.Add(LocalizedString.PICK_A_TEAM, "PICK A TEAM");
			Strings.Add(LocalizedString.BALL, "BALL");
			Strings.Add(LocalizedString.SHIRT, "SHIRT");
			Strings.Add(LocalizedString.SIGNED_BALL, "17/18 SIGNED BALL");
			Strings.Add(LocalizedString.SIGNED_SHIRT, "17/18 SIGNED SHIRT");
			Strings.Add(LocalizedString.FOREVER_ANFIELD_STONE, "ANFIELD FOREVER STONE");
			Strings.Add(LocalizedString.ASSIST, "ASSIST");
			Strings.Add(LocalizedString.ATTACK, "ATTACK");
			Strings.Add(LocalizedString.DEFENCE, "DEFENCE");
			Strings.Add(LocalizedString.IN_USE, "IN USE");
			Strings.Add(LocalizedString.SETTINGS, "SETTINGS");
			Strings.Add(LocalizedString.LANGUAGE, "LANGUAGE");
			Strings.Add(LocalizedString.ENGLISH, "ENGLISH");
			// Each language name is written in that language, not in English, so players can
			// recognise their language while the interface shows another one.
			Strings.Add(LocalizedString.TURKISH, "TÜRKÇE");
			Strings.Add(LocalizedString.MUSIC, "MUSIC");
			Strings.Add(LocalizedString.SOUND_EFFECTS, "SOUND EFFECTS");
			Strings.Add(LocalizedString.ON, "ON");
			Strings.Add(LocalizedString.OFF, "OFF");
			Strings.Add(LocalizedString.AIMRULES_PLAYING_MODES, "PLAYING MODES");
			Strings.Add(LocalizedString.AIMRULES_SEASONS, "SEASONS");
			Strings.Add(LocalizedString.AIMRULES_TROPHIES, "TROPHIES");
			Strings.Add(LocalizedString.AIMRULES_QUIZ_MASTERS_CUP, "QUIZ MASTERS");
			Strings.Add(LocalizedString.AIMRULES_OTHER_COMPETITIONS, "OTHER COMPETITIONS");
			Strings.Add(LocalizedString.AIMRULES_PLAYING_MODES_TEXT, "CALDADOR Quiz Rivals features two playing modes: the League, and tournament competitons.");
			// The "\n\n" leaves a blank line between the two paragraphs of this body text; the
			// other _TEXT bodies beside it use the same pattern.
			Strings.Add(LocalizedString.AIMRULES_SEASONS_TEXT, "The League is divided into seasons. Each takes a month to complete and features 24/7 head-to-head quiz duels.\n\nYour goal is to win quizzes and take hard - earned Trophies(points) from your opponents.");
			Strings.Add(LocalizedString.AIMRULES_TROPHIES_TEXT, "The higher your Trophy score at the end of a season, the better in-game reward you will win.\n\nBy scoring over 3, 000 Trophies, surplus Trophies will be converted into Legendary Trophies and you will win a spot on the All - Time Legends Leaderboard.");
			Strings.Add(LocalizedString.AIMRULES_QUIZ_MASTERS_TEXT, "Reaching the Legends Leaderboard wins you a seat at the Quiz Masters Cup tournament, held once a year, featuring only the best players and exclusive rewards.\n\nYou can also qualify for the Quiz Masters Cup by winning one of the many Quiz Rivals competitions.");
			Strings.Add(LocalizedString.AIMRULES_OTHER_COMPETITIONS_TEXT, "Competitions are divided into regular Friday-to-Sunday weekend tournaments with in-game rewards on offer, and also Special Event Tournaments - featuring unique narratives, game objectives and exclusive rewards to be won.");
			Strings.Add(LocalizedString.CHANGE_NICKNAME, "CHANGE NICKNAME");
			Strings.Add(LocalizedString.CHANGE, "CHANGE");
			Strings.Add(LocalizedString.VIEW, "VIEW");
			Strings.Add(LocalizedString.TERMS_OF_SERVICE, "TERMS OF SERVICE");
			Strings.Add(LocalizedString.PRIVACY_POLICY, "PRIVACY POLICY");
			Strings.Add(LocalizedString.FACEBOOK, "FACEBOOK");
			Strings.Add(LocalizedString.LOGIN, "LOGIN");
			Strings.Add(LocalizedString.LOGOUT, "LOGOUT");
			Strings.Add(LocalizedString.COUNTRY, "COUNTRY");
			Strings.Add(LocalizedString.SET_COUNTRY, "SET COUNTRY");
			Strings.Add(LocalizedString.CHOOSE, "CHOOSE");
			Strings.Add(LocalizedString.AIM_RULES_PAGE, "RULES OF THE GAME");
			Strings.Add(LocalizedString.LEADERBOARDS_FRIENDS_LOGIN, "LOGIN WITH FACEBOOK TO COMPARE YOUR PROGRESS WITH YOUR FRIENDS");
			Strings.Add(LocalizedString.LEADERBOARDS_FRIENDS_SHARE, "INVITE MORE FRIENDS TO PLAY");
			Strings.Add(LocalizedString.LEADERBOARDS_COUNTRY_SELECT, "SELECT YOUR COUNTRY TO SEE HOW WELL YOU DO IN THE COUNTRY RANKINGS");
			Strings.Add(LocalizedString.LEADERBOARDS_COUNTRY_SHARE, "BUILD THE BIGGEST LOCAL CALDADOR QUIZ RIVALS COMMUNITY. INVITE MORE FRIENDS TO JOIN!");
			Strings.Add(LocalizedString.LEGEND, "LEGEND");
			Strings.Add(LocalizedString.DAILY_PACK, "DAILY PACK");
			Strings.Add(LocalizedString.FREE_PACK, "FREE PACK");
			Strings.Add(LocalizedString.TAP_TO_UNLOCK, "TAP TO UNLOCK");
			Strings.Add(LocalizedString.COLLECT, "COLLECT");
			Strings.Add(LocalizedString.OPEN_NOW, "OPEN\nNOW");
			// One placeholder; formatting with 3 gives "LEAGUE 3".
			Strings.Add(LocalizedString.LEAGUE_X, "LEAGUE {0}");
			Strings.Add(LocalizedString.FREE_COINS, "FREE COINS");
			Strings.Add(LocalizedString.H, "H");
			Strings.Add(LocalizedString.M, "M");
			Strings.Add(LocalizedString.S, "S");
			Strings.Add(LocalizedString.D, "D");
			Strings.Add(LocalizedString.PLAYERS, "LEGENDARY PLAYERS");
			Strings.Add(LocalizedString.COACHES, "COACHES & MANAGERS");
			Strings.Add(LocalizedString.TROPHIES, "TROPHIES & SEASONS");
			Strings.Add(LocalizedString.MATCHES, "MATCHES");
			Strings.Add(LocalizedString.HISTORIC_MATCHES, "HISTORIC MATCHES");
			Strings.Add(LocalizedString.CLUB, "CLUB");
			Strings.Add(LocalizedString.FANS, "FANS");
			Strings.Add(LocalizedString.UPGRADE, "UPGRADE");
			Strings.Add(LocalizedString.UPGRADE_TO_LEARN_MORE, "UPGRADE TO LEARN MORE");
			Strings.Add(LocalizedString.LEVEL, "LEVEL");
			Strings.Add(LocalizedString.LVL, "LVL");
			Strings.Add(LocalizedString.MAX_LEVEL, "MAX LEVEL");
			Strings.Add(LocalizedString.MAX, "MAX");
			// These two follow the same two-placeholder pattern as QUESTION_X0_OF_X1; formatting
			// with 2 and 5 gives "CHAPTER 2/5".
			Strings.Add(LocalizedString.CHAPTER_X0_X1, "CHAPTER {0}/{1}");
			Strings.Add(LocalizedString.LEVEL_X0_X1, "LEVEL {0}/{1}");
			Strings.Add(LocalizedString.LEVEL_UP, "LEVEL UP");
			Strings.Add(LocalizedString.NOT_ENOUGH_COINS, "NOT ENOUGH COINS");
			Strings.Add(LocalizedString.NOT_ENOUGH_GEMS, "NOT ENOUGH GEMS");
			Strings.Add(LocalizedString.NEW_VERSION_IS_AVAILABLE, "A new version is available. You have to update to the latest version to continue playing.");
			Strings.Add(LocalizedString.UPDATE, "UPDATE");
			Strings.Add(LocalizedString.PACK_SLOTS_ARE_FULL, "PACK SLOTS FULL!");
			Strings.Add(LocalizedString.UNLOCKS, "UNLOCKS");
			Strings.Add(LocalizedString.CLOSE, "CLOSE");
			Strings.Add(LocalizedString.CONNECTION_ERROR, "CONNECTION ERROR");
			Strings.Add(LocalizedString.TRY_AGAIN, "TRY AGAIN");
			Strings.Add(LocalizedString.MENTOR, "MENTOR");
			Strings.Add(LocalizedString.MENTORS, "MENTORS");
			Strings.Add(LocalizedString.SELECT, "SELECT");
			Strings.Add(LocalizedString.ACTIVE, "ACTIVE");
			// One placeholder; formatting with 10 gives "UNLOCKS AT LEVEL 10".
			Strings.Add(LocalizedString.UNLOCKS_AT_LEVEL_X0, "UNLOCKS AT LEVEL {0}");
			Strings.Add(LocalizedString.MENTOR_STAT_XP, "XP");
			Strings.Add(LocalizedString.DO_YOU_WANT_TO_BUY, "DO YOU WANT TO BUY");
			// {0} is the count written before the "x", and {1} is wrapped in a color tag.
			// Formatting with 3 and "FREEZE" gives "3x FREEZE POWERUP", with the name colored once
			// the tags are rendered.
			Strings.Add(LocalizedString.X0_X1_POWERUP, "{0}x <color=#DFAD3F>{1}</color> POWERUP");
			// Same single-placeholder pattern as the next two entries; formatting with 250 gives
			// "250 COINS".
			Strings.Add(LocalizedString.X0_COINS, "{0} COINS");
			Strings.Add(LocalizedString.X0_GEMS, "{0} GEMS");
			Strings.Add(LocalizedString.BUY_X0_MORE, "BUY {0} MORE");
			Strings.Add(LocalizedString.GET_MORE, "GET MORE");
			Strings.Add(LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_COINS, "You do not have enough coins.");
			Strings.Add(LocalizedString.YOU_DO_NOT_HAVE_ENOUGH_GEMS, "You do not have enough gems.");
			Strings.Add(LocalizedString.NOTIFICATIONS_MESSAGE_PACKSLOT_AVAILABLE, "You forgot to unlock a reward pack!");
			Strings.Add(LocalizedString.NOTIFICATIONS_MESSAGE_PACKSLOT_OPEN, "You can collect your rewards now!");
			Strings.Add(LocalizedString.NOTIFICATIONS_MESSAGE_PLAY_REMINDER, "Your CALDADOR Quiz Rivals are playing. Face them now!");
			Strings.Add(LocalizedString.NOTIFICATIONS_MESSAGE_OFFER_EXPIRES, "Your last chance to get the Quiz Rivals Welcome pack! Get double coins and gems plus an epic pack. The one-time offer ends in 24 hours.");
			// The three share bodies end with a space after their last word, so any text appended
			// to them stays separated from the sentence.
			Strings.Add(LocalizedString.RESULTS_SHARE_BODY, "Just had an awesome win in Nordaza FC Quiz Rivals. You have to try it out. Game available at ");
			Strings.Add(LocalizedString.LEADERBOARDS_FRIENDS_SHARE_BODY, "Are you up for a game of CALDADOR Quiz? Let's find out who really is the bigger Nordaza FC fan. Get the game from ");
			Strings.Add(LocalizedString.LEADERBOARDS_COUNTRY_SHARE_BODY, "Anybody wants to join our national CALDADOR Quiz Rivals team? Let's show how strong we are! YNWA! Join at ");
			Strings.Add(LocalizedString.LEADERBOARDS_SEASON, "SEASON");

			// Mentor keys come in pairs, a _NAME for the displayed name and a _DESC for its bonus
			// line, numbered 1 to 8; a new mentor needs both entries.
			Strings.Add(LocalizedString.MENTOR_1_NAME, "JURGEN KLOPP");
			Strings.Add(LocalizedString.MENTOR_1_DESC, "XP BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_2_NAME, "JAMIE CARRAGHER");
			Strings.Add(LocalizedString.MENTOR_2_DESC, "COIN BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_3_NAME, "JOHN BARNES");
			Strings.Add(LocalizedString.MENTOR_3_DESC, "XP AND COIN BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_4_NAME, "KENNY DALGLISH");
			Strings.Add(LocalizedString.MENTOR_4_DESC, "XP AND COIN BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_5_NAME, "ROBBIE FOWLER");
			Strings.Add(LocalizedString.MENTOR_5_DESC, "XP BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_6_NAME, "IAN RUSH");
			Strings.Add(LocalizedString.MENTOR_6_DESC, "COIN BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_7_NAME, "STEVEN GERRARD");
			Strings.Add(LocalizedString.MENTOR_7_DESC, "XP AND COIN BONUS IN QUIZ");
			Strings.Add(LocalizedString.MENTOR_8_NAME, "BILL SHANKLY");
			Strings.Add(LocalizedString.MENTOR_8_DESC, "XP AND COIN BONUS IN QUIZ");

			// Card titles are keyed by number, and one title may appear under more than one key,
			// which the dictionary allows because only keys must be unique. Gaps in the numbering
			// between groups mean each key must be added explicitly.
			Strings.Add(LocalizedString.CARD_1101, "KENNY DALGLISH");
			Strings.Add(LocalizedString.CARD_1102, "TERRY MCDERMOTT");
			Strings.Add(LocalizedString.CARD_1103, "JAN MOLBY");
			Strings.Add(LocalizedString.CARD_1104, "HARRY CHAMBERS");
			Strings.Add(LocalizedString.CARD_1105, "DIDI HAMANN");
			Strings.Add(LocalizedString.CARD_1106, "JOHN BARNES");
			Strings.Add(LocalizedString.CARD_1107, "PHIL THOMPSON");
			Strings.Add(LocalizedString.CARD_1108, "PETER BEARDSLEY");
			Strings.Add(LocalizedString.CARD_1109, "ROGER HUNT");
			Strings.Add(LocalizedString.CARD_1110, "STEVE MCMANAMAN");
			Strings.Add(LocalizedString.CARD_1111, "TOMMY LAWRENCE");
			Strings.Add(LocalizedString.CARD_1112, "TOMMY SMITH");
			Strings.Add(LocalizedString.CARD_1113, "RONNIE WHELAN");
			Strings.Add(LocalizedString.CARD_1114, "XABI ALONSO");
			Strings.Add(LocalizedString.CARD_1115, "STEVEN GERRARD");
			Strings.Add(LocalizedString.CARD_1116, "ROBBIE FOWLER");
			Strings.Add(LocalizedString.CARD_1117, "RAY KENNEDY");
			Strings.Add(LocalizedString.CARD_1118, "IAN RUSH");
			Strings.Add(LocalizedString.CARD_1119, "ALAN HANSEN");
			Strings.Add(LocalizedString.CARD_1120, "ALAN KENNEDY");
			Strings.Add(LocalizedString.CARD_1121, "MARK LAWRENSON");
			Strings.Add(LocalizedString.CARD_1122, "IAN ST JOHN");
			Strings.Add(LocalizedString.CARD_1123, "BILLY LIDDELL");
			Strings.Add(LocalizedString.CARD_1124, "MICHAEL OWEN");
			Strings.Add(LocalizedString.CARD_1125, "SAMI HYYPIA");
			Strings.Add(LocalizedString.CARD_1126, "JAMIE CARRAGHER");
			Strings.Add(LocalizedString.CARD_1127, "EMLYN HUGHES");

			Strings.Add(LocalizedString.CARD_1201, "ROY EVANS");
			Strings.Add(LocalizedString.CARD_1202, "JOE FAGAN");
			Strings.Add(LocalizedString.CARD_1203, "JURGEN KLOPP");
			Strings.Add(LocalizedString.CARD_1204, "GRAEME SOUNESS");
			Strings.Add(LocalizedString.CARD_1205, "BRENDAN RODGERS");
			Strings.Add(LocalizedString.CARD_1206, "BILL SHANKLY");
			Strings.Add(LocalizedString.CARD_1207, "TOM WATSON");
			Strings.Add(LocalizedString.CARD_1208, "GERARD HOULLIER");
			Strings.Add(LocalizedString.CARD_1209, "KENNY DALGLISH");
			Strings.Add(LocalizedString.CARD_1210, "RAFAEL BENITEZ");
			Strings.Add(LocalizedString.CARD_1211, "BOB PAISLEY");

			Strings.Add(LocalizedString.CARD_1301, "1988-89 FA CUP");
			Strings.Add(LocalizedString.CARD_1302, "1983-84 TREBLE SEASON");
			Strings.Add(LocalizedString.CARD_1303, "1991-92 FA CUP");
			Strings.Add(LocalizedString.CARD_1304, "1994-95 LEAGUE CUP");
			Strings.Add(LocalizedString.CARD_1305, "1987-88 SEASON");
			Strings.Add(LocalizedString.CARD_1306, "1989-90 SEASON");
			Strings.Add(LocalizedString.CARD_1307, "2002-03 LEAGUE CUP");
			Strings.Add(LocalizedString.CARD_1308, "2005-06 FA CUP");
			Strings.Add(LocalizedString.CARD_1309, "2013-14 SEASON");
			Strings.Add(LocalizedString.CARD_1310, "2011-12 LEAGUE CUP");
			Strings.Add(LocalizedString.CARD_1311, "1985-86: THE DOUBLE");
			Strings.Add(LocalizedString.CARD_1312, "1976-77 EUROPEAN CUP & LEAGUE");
			Strings.Add(LocalizedString.CARD_1313, "2004-05 EUROPEAN CUP");
			Strings.Add(LocalizedString.CARD_1314, "1977-78 EUROPEAN CUP");
			Strings.Add(LocalizedString.CARD_1315, "1905-06 SEASON");
			Strings.Add(LocalizedString.CARD_1316, "1981-82 LEAGUE & CUP");
			Strings.Add(LocalizedString.CARD_1317, "1961-62 PROMOTION");
			Strings.Add(LocalizedString.CARD_1318, "2000-01 CUP TREBLE");

			Strings.Add(LocalizedString.CARD_1401, "V WEST HAM UTD (2006)");
			Strings.Add(LocalizedString.CARD_1402, "V AC MILAN (2005)");
			Strings.Add(LocalizedString.CARD_1403, "V EVERTON (1986)");
			Strings.Add(LocalizedString.CARD_1404, "V REAL MADRID (2009)");
			Strings.Add(LocalizedString.CARD_1405, "V ARSENAL (2001)");
			Strings.Add(LocalizedString.CARD_1406, "V NOTTINGHAM FOREST (1988)");
			Strings.Add(LocalizedString.CARD_1407, "V TOTTENHAM HOTSPUR (1978)");
			Strings.Add(LocalizedString.CARD_1408, "V OLYMPIACOS (2004)");
			Strings.Add(LocalizedString.CARD_1409, "V CRYSTAL PALACE (1989)");
			Strings.Add(LocalizedString.CARD_1410, "V NEWCASTLE UTD (1974)");
			Strings.Add(LocalizedString.CARD_1411, "V BORUSSIA DORTMUND (2016)");
			Strings.Add(LocalizedString.CARD_1412, "V EVERTON (1982)");
			Strings.Add(LocalizedString.CARD_1413, "V CHELSEA (2005)");
			Strings.Add(LocalizedString.CARD_1414, "V MANCHESTER UTD (2009)");
			Strings.Add(LocalizedString.CARD_1415, "V LEEDS UTD (1965)");
			Strings.Add(LocalizedString.CARD_1416, "V BARCELONA (2007)");
			Strings.Add(LocalizedString.CARD_1417, "V AS ROMA (1984)");

			Strings.Add(LocalizedString.CARD_1501, "FAMOUS NUMBER 7S");
			Strings.Add(LocalizedString.CARD_1502, "FA YOUTH CUP");
			Strings.Add(LocalizedString.CARD_1503, "THE MERSEYSIDE DERBY");
			Strings.Add(LocalizedString.CARD_1504, "THE CHARITY SHIELD");
			Strings.Add(LocalizedString.CARD_1505, "CAPTAINS");
			Strings.Add(LocalizedString.CARD_1506, "CLUB CREST");
			Strings.Add(LocalizedString.CARD_1507, "ANFIELD");
			Strings.Add(LocalizedString.CARD_1508, "THE ACADEMY");
			Strings.Add(LocalizedString.CARD_1509, "CLUB SPONSOR HISTORY");
			Strings.Add(LocalizedString.CARD_1510, "CLUB FOUNDING");
			Strings.Add(LocalizedString.CARD_1511, "NORDAZA LADIES FC");

			Strings.Add(LocalizedString.CARD_1601, "FAMOUS FANS");
			Strings.Add(LocalizedString.CARD_1602, "FAMOUS CHANTS & SONGS");
			Strings.Add(LocalizedString.CARD_1603, "ATTENDANCES & RECORDS");
			Strings.Add(LocalizedString.CARD_1604, "FAMOUS FLAGS & BANNERS");
			Strings.Add(LocalizedString.CARD_1605, "THE KOP");
			Strings.Add(LocalizedString.CARD_1606, "OFFICIAL SUPPORTERS CLUBS");

			Strings.Add(LocalizedString.CARD_2101, "GRAEME SOUNESS");
			Strings.Add(LocalizedString.CARD_2102, "FERNANDO TORRES");

			Strings.Add(LocalizedString.CARD_2401, "V EVERTON (2001)");
			Strings.Add(LocalizedString.CARD_2402, "V MANCHESTER UTD (2014)");
			Strings.Add(LocalizedString.CARD_2403, "V NEWCASTLE UTD (1996)");

			Strings.Add(LocalizedString.COLLECT_REWARD, "COLLECT REWARD");
			Strings.Add(LocalizedString.COMPLETED, "COMPLETED");

			// Achievement titles run from 001 to 011 with zero-padded key numbers. Each is plain
			// text with no placeholder, so no count is built into the title itself.
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_001, "Play games");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_002, "Win games");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_003, "Win games in a row");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_004, "Complete games with a perfect win");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_005, "Use power-ups");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_006, "Collect cards");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_007, "Collect different cards");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_008, "Upgrade cards");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_009, "Upgrade cards to max level");
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_010, "Add friends to the leaderboard");
			// After this last Add the table is complete, and control returns to the static
			// constructor, which then finishes.
			Strings.Add(LocalizedString.ACHIEVEMENT_TITLE_011, "Complete all achievements");
		}
	}
}
