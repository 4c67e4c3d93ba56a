/*
 * Gives every user-facing text an integer key, grouped into numeric bands: leagues and powerups
 * near the start, screen and dialog keys in the hundreds and thousands, mentor names and
 * descriptions above 10000, cards above 100000 and achievements above 200000. Every member has an
 * explicit value, so the number, not the member's place in the list, is its identity. Lines can be
 * moved without effect, but renumbering a member changes the int that any cast or stored value
 * produces.
 */
namespace Game.Localization
{
	public enum LocalizedString
	{
		/// <summary>
		/// Undefined is 0, which is default(LocalizedString), so an unassigned field or a cast of 0
		/// lands here rather than on Empty (1).
		/// </summary>
		Undefined = 0,
		Empty = 1,
        Reserved1 = 2,
        Reserved2 = 3,
        Reserved3 = 4,

        /// <summary>
        /// PackSlot (5) and PACK_SLOT (6) differ only in casing, but they are separate members with
        /// separate values, so choosing one or the other gives a different key.
        /// </summary>
        PackSlot = 5,
        
		PACK_SLOT = 6,

        /// <summary>
        /// The seven league keys run 7 to 13 in the same order as LeagueId (TutorialLeague 1 to
        /// LegendaryLeague 7), each six above its LeagueId value, e.g. StarLeague 6 and STAR_LEAGUE
        /// 12.
        /// </summary>
        TUTORIAL_LEAGUE = 7,
        
        TALENT_LEAGUE = 8,

        CONTENDER_LEAGUE = 9,

        RISING_STAR_LEAGUE = 10,

        FIRST_LEAGUE = 11,

        STAR_LEAGUE = 12,

        LEGENDARY_LEAGUE = 13,

        /// <summary>
        /// The powerup keys run consecutively from 14 to 22 and do not share numbers with
        /// PowerupId, e.g. PowerupFreeze is 17 here while AttackFreeze is 4.
        /// </summary>
        PowerupHelp = 14,

        Powerup50_50 = 15,

        PowerupRetry = 16,

        PowerupFreeze = 17,

        PowerupBlackout = 18,

        PowerupRush = 19,

        PowerupProtect = 20,

        PowerupDuplicate = 21,

        PowerupMirror = 22,

		MUSEUM = 23,

        POWERUPS = 24,

        HOME = 25,

        LEADERBOARDS = 26,

        /// <summary>
        /// RANKS is 10026, exactly 10000 above LEADERBOARDS (26), and it sits clear of the mentor
        /// name keys 10001 to 10008.
        /// </summary>
        RANKS = 10026,

        SHOP = 27,

        CARDS = 28,

        PACKS = 29,

        COINS = 30,

        GEMS = 31,

        APP_NAME = 32,

        /// <summary>
        /// The values 33 to 37 are unused, so SPECIAL_OFFER starts at 38.
        /// </summary>
        SPECIAL_OFFER = 38,

        NEW_CARDS_WILL_APPEAR_IN = 39,

        THIS_LIMITED_OFFER_IS_A_ONE_TIME_PURCHASE = 40,

        /// <summary>
        /// In the pack keys the tens digit gives the currency (1 for coins, 2 for gems) and each
        /// plain key is followed by its _FORMATTED twin one higher, e.g. GEMS_PACK_MEDIUM 2023 and
        /// GEMS_PACK_MEDIUM_FORMATTED 2024; the notification keys 2001 to 2004 sit just below.
        /// </summary>
        COINS_PACK_SMALL = 2011,
        COINS_PACK_SMALL_FORMATTED = 2012,
        COINS_PACK_MEDIUM = 2013,
        COINS_PACK_MEDIUM_FORMATTED = 2014,
        COINS_PACK_LARGE = 2015,
        COINS_PACK_LARGE_FORMATTED = 2016,

        GEMS_PACK_SMALL = 2021,
        GEMS_PACK_SMALL_FORMATTED = 2022,
        GEMS_PACK_MEDIUM = 2023,
        GEMS_PACK_MEDIUM_FORMATTED = 2024,
        GEMS_PACK_LARGE = 2025,
        GEMS_PACK_LARGE_FORMATTED = 2026,
        
        /// <summary>
        /// BY_CATEGORY, BY_LEAGUE and BY_RARITY are 41 to 43, listed after the pack keys but
        /// numbered right after THIS_LIMITED_OFFER_IS_A_ONE_TIME_PURCHASE (40); the next block
        /// jumps to 57.
        /// </summary>
        BY_CATEGORY = 41,
        BY_LEAGUE = 42,
        BY_RARITY = 43,

        // Set Nickname screen

        SCREEN_NICKNAME_TITLE = 57,

        /// <summary>
        /// The nickname screen keys are consecutive from 57 to 62.
        /// </summary>
        SCREEN_NICKNAME_PLACEHOLDER = 58,

        SCREEN_NICKNAME_MESSAGE = 59,

        SCREEN_NICKNAME_NAME_TAKEN = 60,

        SCREEN_NICKNAME_INVALID_NAME = 61,

        SCREEN_NICKNAME_CREATE_PROFILE = 62,

        /// <summary>
        /// GLOBAL, LOCAL, FRIENDS and LEGENDARY take 63 to 66; the next key, PLAY, jumps to 101.
        /// </summary>
        GLOBAL = 63,

        LOCAL = 64,

        FRIENDS = 65,

        LEGENDARY = 66,

        PLAY = 101,

        QUESTION_X0_OF_X1 = 102,

        THEME = 103,

        TIME = 104,

        SECONDS = 105,

        /// <summary>
        /// The result keys leave gaps (111, 112, 116, 121, 122). A new key here must avoid numbers
        /// already used, because C# accepts two members with the same value without any error.
        /// </summary>
        CONGRATULATIONS = 111,

        YOU_WON = 112,

        DRAW = 116,

        YOU_LOST = 121,

        BETTER_LUCK_NEXT_TIME = 122,

        X_MORE_POINTS_TO_LEVEL_UP = 131,

        SEARCHING_FOR_A_MATCH = 141,

        WAITING_FOR_THE_OPPONENT = 142,

        LEAVE_QUEUE = 143,

        NO_MATCH = 144,

        CONNECTING_TO_THE_GAME = 145,

        NO_INTERNET = 149,

        NO_COMPETITION = 150,

        /// <summary>
        /// The competition keys run without gaps from NO_COMPETITION (150) through PICK_A_TEAM
        /// (173).
        /// </summary>
        CURRENT_COMPETITION = 151,

        LAST_COMPETITION = 152,

        PREVIOUS_COMPETITION = 153,

        COMPETITION_DESCRIPTION_NORMAL = 154,

        GOAL = 155,

        REWARDS = 156,

        STARTS_IN = 157,

        ENDS_IN = 158,

        AVAILABLE_FOR = 159,

        CLAIM_YOUR_REWARDS = 160,

        NO_REWARDS = 161,

        ALREADY_CLAIMED = 162,

        PHYSICAL_REWARDS_AVAILABLE = 163,

        THE_COMPETITION_HAS_ENDED = 164,

        JOIN = 165,

        FREE = 166,

        DO_YOU_WANT_TO = 167,

        JOIN_THE_COMPETITION = 168,

        COMPETITION_IN_PROGRESS = 169,

        COMPETITION_DESCRIPTION_TEAMS = 170,

        COMPLETE_GAMES_WITH_A_PERFECT_WIN = 171,

        WIN_GAMES = 172,

        PICK_A_TEAM = 173,

        /// <summary>
        /// The prize keys 180 to 184 follow ExternalRewardType Ball 1 to AnfieldStone 5 in the same
        /// order, each 179 higher, e.g. SignedBall 3 and SIGNED_BALL 182.
        /// </summary>
        BALL = 180,

        SHIRT = 181,

        SIGNED_BALL = 182,

        SIGNED_SHIRT = 183,

        FOREVER_ANFIELD_STONE = 184,
        
        /// <summary>
        /// Dialog buttons start at 201, and the season keys continue the same band from 210 to 219.
        /// </summary>
        OK = 201,

        CANCEL = 202,

        CONTINUE = 203,

        BACK = 204,

        RETRY = 205,

        SHARE = 206,

        TRAINING_PROGRESS = 207,

        TO_UNLOCK_MULTIPLAYER_GAMES = 208,

        I_AGREE = 209,
        
        PREVIOUS_SEASON = 210,

        NEW_SEASON_BEGINS = 211,

        NEW_SEASON_LEGENDARY_MESSAGE = 212,

        NEW_SEASON_NORMAL_MESSAGE = 213,
        ARCHIVE = 214,

        NEW_SEASON_TITLE = 215,
        
        RANK = 216,

        TROPHY_SCORE = 217,

        CLAIM_SEASON_REWARDS_TEXT = 218,

        SEASON_ENDS_IN = 219,

        /// <summary>
        /// MENTOR_TIP_n is 300 plus n, from 301 for tip 1 up to 337 for tip 37.
        /// </summary>
        MENTOR_TIP_1 = 301,

        MENTOR_TIP_2 = 302,

        MENTOR_TIP_3 = 303,

        MENTOR_TIP_4 = 304,

        MENTOR_TIP_5 = 305,

        MENTOR_TIP_6 = 306,

        MENTOR_TIP_7 = 307,

        MENTOR_TIP_8 = 308,

        MENTOR_TIP_9 = 309,

        MENTOR_TIP_10 = 310,

        MENTOR_TIP_11 = 311,

        MENTOR_TIP_12 = 312,

        MENTOR_TIP_13 = 313,

        MENTOR_TIP_14 = 314,

        MENTOR_TIP_15 = 315,

        MENTOR_TIP_16 = 316,

        MENTOR_TIP_17 = 317,

        MENTOR_TIP_18 = 318,

        MENTOR_TIP_19 = 319,

        MENTOR_TIP_20 = 320,

        MENTOR_TIP_21 = 321,

        MENTOR_TIP_22 = 322,

        MENTOR_TIP_23 = 323,

        MENTOR_TIP_24 = 324,

        MENTOR_TIP_25 = 325,

        MENTOR_TIP_26 = 326,

        MENTOR_TIP_27 = 327,

        MENTOR_TIP_28 = 328,

        MENTOR_TIP_29 = 329,

        MENTOR_TIP_30 = 330,

        MENTOR_TIP_31 = 331,

        MENTOR_TIP_32 = 332,

        MENTOR_TIP_33 = 333,

        MENTOR_TIP_34 = 334,

        MENTOR_TIP_35 = 335,

        MENTOR_TIP_36 = 336,

        MENTOR_TIP_37 = 337,
		
        /// <summary>
        /// ASSIST, ATTACK and DEFENCE are 901 to 903. They are separate from ASSIST_POWERUP,
        /// ATTACK_POWERUP and DEFENSE_POWERUP (1508 to 1510), which spell the last one differently.
        /// </summary>
        ASSIST = 901,

        ATTACK = 902,

        DEFENCE = 903,

        IN_USE = 951,

        SETTINGS = 1000,

        /// <summary>
        /// Each language key is LANGUAGE (1010) plus its DisplayLanguage value: English 1 gives
        /// 1011 and Turkish 2 gives 1012.
        /// </summary>
        LANGUAGE = 1010,

        ENGLISH = 1011,

        TURKISH = 1012,

        CHANGE_NICKNAME = 1100,

        CHANGE = 1101,

        VIEW = 1102,

        TERMS_OF_SERVICE = 1103,

        PRIVACY_POLICY = 1104,

        FACEBOOK = 1105,

        LOGIN = 1106,

        LOGOUT = 1107,

        COUNTRY = 1108,

        SET_COUNTRY = 1109,

        CHOOSE = 1110,

        LEADERBOARDS_FRIENDS_LOGIN = 1111,

        LEADERBOARDS_FRIENDS_SHARE = 1112,
        
        LEADERBOARDS_COUNTRY_SELECT = 1113,

        LEADERBOARDS_COUNTRY_SHARE = 1114,

        AIM_RULES_PAGE = 1120,

        // MuseumScreen
        
        LEGEND = 1200,

        FREE_PACK = 1201,

        DAILY_PACK = 1202,

        TAP_TO_UNLOCK = 1203,

        OPEN_NOW = 1204,

        COLLECT = 1205,

        LEAGUE_X = 1206,

        FREE_COINS = 1207,

        H = 1300,

        M = 1301,

        S = 1302,

        D = 1303,

        // MuseumCategoriesScreen

        PLAYERS = 1401,

        /// <summary>
        /// These keys are not in Category order (Category puts Coaches last at 5, while COACHES is
        /// 1402), so adding an offset to a Category value does not produce the matching key.
        /// </summary>
        COACHES = 1402,

        TROPHIES = 1403,

        MATCHES = 1404,

        HISTORIC_MATCHES = 1405,

        CLUB = 1406,

        FANS = 1407,

        // CardFrontView-middle

        UPGRADE = 1451,

        UPGRADE_TO_LEARN_MORE = 1452,

        LEVEL = 1453,

        LVL = 1454,

        MAX_LEVEL = 1455,

        MAX = 1456,

        CHAPTER_X0_X1 = 1457,

        LEVEL_X0_X1 = 1458,

        LEVEL_UP = 1459,

        /// <summary>
        /// NOT_ENOUGH_COINS and NOT_ENOUGH_GEMS are 1460 plus the CurrencyType value (Coins 1 gives
        /// 1461, Gems 2 gives 1462); 1460 itself is unused.
        /// </summary>
        NOT_ENOUGH_COINS = 1461,

        NOT_ENOUGH_GEMS = 1462,

        NEW_VERSION_IS_AVAILABLE = 1463,
        
        UPDATE = 1464,

        PACK_SLOTS_ARE_FULL = 1465,

        UNLOCKS = 1466,

        // CardFrontView-front

        CLOSE = 1470,

        /// <summary>
        /// The rarity keys follow CardRarity 1 to 3. COMMON, RARE and EPIC are 1470 plus the
        /// rarity, the _CARD keys are 1473 plus it, and the _PACK keys are 1476 plus it, which also
        /// matches PackType Common 1, Rare 2, Epic 3, e.g. Rare gives 1472, 1475 and 1478.
        /// </summary>
        COMMON = 1471,

        RARE = 1472,

        EPIC = 1473,

        COMMON_CARD = 1474,

        RARE_CARD = 1475,

        EPIC_CARD = 1476,

        COMMON_PACK = 1477,

        RARE_PACK = 1478,

        EPIC_PACK = 1479,

        // Content1Text
        CONTAINS_AT_LEAST = 1501,

        UNLOCKING_TAKES = 1502,

        TIME_LEFT = 1503,

        NEW = 1504,

        NEW_CARD = 1505,

        UPGRADE_AVAILABLE = 1506,

        POWERUP = 1507,

        ASSIST_POWERUP = 1508,

        ATTACK_POWERUP = 1509,

        DEFENSE_POWERUP = 1510,

        // MentorsScreen

        MENTOR = 1519,

        MENTORS = 1520,

        SELECT = 1521,

        ACTIVE = 1522,

        UNLOCKS_AT_LEVEL_X0 = 1523,

        MENTOR_STAT_XP = 1524,

        // Powerup Buy Pop-up

        DO_YOU_WANT_TO_BUY = 1600,

        X0_X1_POWERUP = 1601,

        /// <summary>
        /// X0_COINS and X0_GEMS are 1601 plus the CurrencyType value, and the
        /// YOU_DO_NOT_HAVE_ENOUGH pair is 1605 plus it.
        /// </summary>
        X0_COINS = 1602,

        X0_GEMS = 1603,

        BUY_X0_MORE = 1604,

        GET_MORE = 1605,

        YOU_DO_NOT_HAVE_ENOUGH_COINS = 1606,

        YOU_DO_NOT_HAVE_ENOUGH_GEMS = 1607,

        MUSIC = 1620,

        SOUND_EFFECTS = 1621,

        ON = 1622,

        OFF = 1623,

        /// <summary>
        /// Each AIMRULES heading has its body text ten above it, e.g. AIMRULES_SEASONS 1701 and
        /// AIMRULES_SEASONS_TEXT 1711. The 1703 heading ends in _CUP, but its text at 1713 does
        /// not.
        /// </summary>
        AIMRULES_PLAYING_MODES = 1700,

        AIMRULES_SEASONS = 1701,

        AIMRULES_TROPHIES = 1702,

        AIMRULES_QUIZ_MASTERS_CUP = 1703,

        AIMRULES_OTHER_COMPETITIONS = 1704,

        AIMRULES_PLAYING_MODES_TEXT = 1710,

        AIMRULES_SEASONS_TEXT = 1711,

        AIMRULES_TROPHIES_TEXT = 1712,

        AIMRULES_QUIZ_MASTERS_TEXT = 1713,

        AIMRULES_OTHER_COMPETITIONS_TEXT = 1714,

        RESULTS_SHARE_BODY = 1901,

        LEADERBOARDS_FRIENDS_SHARE_BODY = 1902,

        LEADERBOARDS_COUNTRY_SHARE_BODY = 1903,

        LEADERBOARDS_SEASON = 1904,

        /// <summary>
        /// The notification keys 2001 to 2004 sit just below the shop pack keys, which start at
        /// 2011.
        /// </summary>
        NOTIFICATIONS_MESSAGE_PACKSLOT_AVAILABLE = 2001,

        NOTIFICATIONS_MESSAGE_PACKSLOT_OPEN = 2002,

        NOTIFICATIONS_MESSAGE_PLAY_REMINDER = 2003,

        NOTIFICATIONS_MESSAGE_OFFER_EXPIRES = 2004,

        COLLECT_REWARD = 2100,

        COMPLETED = 2101,

        CONNECTION_ERROR = 3000,

        TRY_AGAIN = 3001,

        // Mentors
        MENTOR_1_NAME = 10001,

        MENTOR_2_NAME = 10002,

        MENTOR_3_NAME = 10003,

        MENTOR_4_NAME = 10004,

        MENTOR_5_NAME = 10005,

        MENTOR_6_NAME = 10006,

        MENTOR_7_NAME = 10007,

        MENTOR_8_NAME = 10008,

        /// <summary>
        /// MENTOR_n_DESC is 11000 plus n, exactly 1000 above MENTOR_n_NAME (10000 plus n), e.g.
        /// 10003 and 11003 for mentor 3.
        /// </summary>
        MENTOR_1_DESC = 11001,

        MENTOR_2_DESC = 11002,

        MENTOR_3_DESC = 11003,

        MENTOR_4_DESC = 11004,

        MENTOR_5_DESC = 11005,

        MENTOR_6_DESC = 11006,

        MENTOR_7_DESC = 11007,

        MENTOR_8_DESC = 11008,

        /// <summary>
        /// Each CARD_ key is 100000 plus the number in its name, e.g. CARD_1312 is 101312, so the
        /// groups 11xx to 16xx, 21xx, 24xx, 93xx and 94xx stay apart.
        /// </summary>
        CARD_1101 = 101101,

        CARD_1102 = 101102,

        CARD_1103 = 101103,

        CARD_1104 = 101104,

        CARD_1105 = 101105,

        CARD_1106 = 101106,

        CARD_1107 = 101107,

        CARD_1108 = 101108,

        CARD_1109 = 101109,

        CARD_1110 = 101110,

        CARD_1111 = 101111,

        CARD_1112 = 101112,

        CARD_1113 = 101113,

        CARD_1114 = 101114,

        CARD_1115 = 101115,

        CARD_1116 = 101116,

        CARD_1117 = 101117,

        CARD_1118 = 101118,

        CARD_1119 = 101119,

        CARD_1120 = 101120,

        CARD_1121 = 101121,

        CARD_1122 = 101122,

        CARD_1123 = 101123,

        CARD_1124 = 101124,

        CARD_1125 = 101125,

        CARD_1126 = 101126,

        CARD_1127 = 101127,

        CARD_1201 = 101201,

        CARD_1202 = 101202,

        CARD_1203 = 101203,

        CARD_1204 = 101204,

        CARD_1205 = 101205,

        CARD_1206 = 101206,

        CARD_1207 = 101207,

        CARD_1208 = 101208,

        CARD_1209 = 101209,

        CARD_1210 = 101210,

        CARD_1211 = 101211,

        CARD_1301 = 101301,

        CARD_1302 = 101302,

        CARD_1303 = 101303,

        CARD_1304 = 101304,

        CARD_1305 = 101305,

        CARD_1306 = 101306,

        CARD_1307 = 101307,

        CARD_1308 = 101308,

        CARD_1309 = 101309,

        CARD_1310 = 101310,

        CARD_1311 = 101311,

        CARD_1312 = 101312,

        CARD_1313 = 101313,

        CARD_1314 = 101314,

        CARD_1315 = 101315,

        CARD_1316 = 101316,

        CARD_1317 = 101317,

        CARD_1318 = 101318,

        CARD_1401 = 101401,

        CARD_1402 = 101402,

        CARD_1403 = 101403,

        CARD_1404 = 101404,

        CARD_1405 = 101405,

        CARD_1406 = 101406,

        CARD_1407 = 101407,

        CARD_1408 = 101408,

        CARD_1409 = 101409,

        CARD_1410 = 101410,

        CARD_1411 = 101411,

        CARD_1412 = 101412,

        CARD_1413 = 101413,

        CARD_1414 = 101414,

        CARD_1415 = 101415,

        CARD_1416 = 101416,

        CARD_1417 = 101417,

        CARD_1501 = 101501,

        CARD_1502 = 101502,

        CARD_1503 = 101503,

        CARD_1504 = 101504,

        CARD_1505 = 101505,

        CARD_1506 = 101506,

        CARD_1507 = 101507,

        CARD_1508 = 101508,

        CARD_1509 = 101509,

        CARD_1510 = 101510,

        CARD_1511 = 101511,

        CARD_1601 = 101601,

        CARD_1602 = 101602,

        CARD_1603 = 101603,

        CARD_1604 = 101604,

        CARD_1605 = 101605,

        CARD_1606 = 101606,

        CARD_2101 = 102101,

        CARD_2102 = 102102,

        CARD_2401 = 102401,

        CARD_2402 = 102402,

        CARD_2403 = 102403,

        CARD_9301 = 109301,

        /// <summary>
        /// The _LEAGUE variants add 110000 instead of 100000: CARD_9301 is 109301 and
        /// CARD_9301_LEAGUE is 119301, so neither can clash with a plain card key.
        /// </summary>
        CARD_9301_LEAGUE = 119301,

        CARD_9302 = 109302,

        CARD_9302_LEAGUE = 119302,

        CARD_9303 = 109303,

        CARD_9303_LEAGUE = 119303,

        CARD_9304 = 109304,

        CARD_9304_LEAGUE = 119304,

        CARD_9402 = 109402,
        
        /// <summary>
        /// Achievement titles are 200000 plus n and descriptions are 201000 plus n, e.g. 200007 and
        /// 201007 for 007. The numbers 001 to 011 line up with AchievementId 1 to 11.
        /// </summary>
        ACHIEVEMENT_TITLE_001 = 200001,

        ACHIEVEMENT_TITLE_002 = 200002,

        ACHIEVEMENT_TITLE_003 = 200003,

        ACHIEVEMENT_TITLE_004 = 200004,

        ACHIEVEMENT_TITLE_005 = 200005,

        ACHIEVEMENT_TITLE_006 = 200006,

        ACHIEVEMENT_TITLE_007 = 200007,

        ACHIEVEMENT_TITLE_008 = 200008,

        ACHIEVEMENT_TITLE_009 = 200009,

        ACHIEVEMENT_TITLE_010 = 200010,

        ACHIEVEMENT_TITLE_011 = 200011,

        ACHIEVEMENT_DESCRIPTION_001 = 201001,

        ACHIEVEMENT_DESCRIPTION_002 = 201002,

        ACHIEVEMENT_DESCRIPTION_003 = 201003,

        ACHIEVEMENT_DESCRIPTION_004 = 201004,

        ACHIEVEMENT_DESCRIPTION_005 = 201005,

        ACHIEVEMENT_DESCRIPTION_006 = 201006,

        ACHIEVEMENT_DESCRIPTION_007 = 201007,

        ACHIEVEMENT_DESCRIPTION_008 = 201008,

        ACHIEVEMENT_DESCRIPTION_009 = 201009,

        ACHIEVEMENT_DESCRIPTION_010 = 201010,

        ACHIEVEMENT_DESCRIPTION_011 = 201011,
    }
}
