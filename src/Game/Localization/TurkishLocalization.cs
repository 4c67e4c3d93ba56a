/*
 * Holds the Turkish text for each localized key in one static dictionary, plus a simple ordinal
 * formatter. The static constructor creates the dictionary and fills it once, before the class is
 * first used. LoadStrings adds the entries in groups by screen or feature. Each key may appear
 * only once: Dictionary.Add throws on a repeated key, and that exception would abort type
 * initialization and leave the class unusable. Several keys map to an empty string so that they
 * are present but show nothing, and the card and mentor entries hold English text rather than
 * Turkish.
 */
using System.Collections.Generic;

namespace Game.Localization
{
    public static class TurkishLocalization
    {
        /// <summary>
        /// The field reference is readonly but the dictionary behind it is not, so holders of this
        /// IDictionary can still add or remove entries. Reading a key that was never added through
        /// the indexer throws KeyNotFoundException, while the keys mapped to empty strings below
        /// resolve without error.
        /// </summary>
        public readonly static IDictionary<LocalizedString, string> Strings;

        static TurkishLocalization()
        {
            Strings = new Dictionary<LocalizedString, string>();
            // The dictionary must exist before LoadStrings runs, since every Add goes through this
            // field. Swapping these two lines would throw NullReferenceException inside the type
            // initializer.
            LoadStrings();
        }
        
        public static string FormatAsOrdinalNumber(int number)
        {
            // Appends a period to the number, which is how Turkish writes ordinals: 3 gives "3."
            // and 21 gives "21.". Zero and negatives follow the same rule, so -2 gives "-2.".
            return number + ".";
        }
        
        private static void LoadStrings()
        {
            // These placeholder keys map to the empty string rather than being left out, so
            // looking them up returns "" instead of failing.
            Strings.Add(LocalizedString.Undefined, string.Empty);
            Strings.Add(LocalizedString.Empty, string.Empty);
            Strings.Add(LocalizedString.Reserved1, string.Empty);
            Strings.Add(LocalizedString.Reserved2, string.Empty);
            Strings.Add(LocalizedString.Reserved3, string.Empty);
            
            // pack slot
            Strings.Add(LocalizedString.PackSlot, "Paket Yeri");
            // PackSlot and PACK_SLOT are separate keys. The upper-case form is written out with
            // the dotted capital İ, because an invariant or English ToUpper on "Paket Yeri" would
            // give "PAKET YERI" and lose the Turkish letter.
            Strings.Add(LocalizedString.PACK_SLOT, "PAKET YERİ");
            
            // leagues
            Strings.Add(LocalizedString.TUTORIAL_LEAGUE, "ÖĞRETİCİ LİGİ");
            Strings.Add(LocalizedString.LEGENDARY_LEAGUE, "EFSANEVİ LİG");
            
            // powerups
            Strings.Add(LocalizedString.PowerupHelp, "YARDIM");
            Strings.Add(LocalizedString.Powerup50_50, "50/50");
            Strings.Add(LocalizedString.PowerupRetry, "YENİDEN DENEME");
            Strings.Add(LocalizedString.PowerupFreeze, "DONDURMA");
            Strings.Add(LocalizedString.PowerupBlackout, "KARARTMA");
            Strings.Add(LocalizedString.PowerupRush, "ACELE ETTİRME");
            Strings.Add(LocalizedString.PowerupProtect, "KORUMA");
            Strings.Add(LocalizedString.PowerupDuplicate, "KOPYA");
            Strings.Add(LocalizedString.PowerupMirror, "AYNA");
            
            // navigation tabs
            Strings.Add(LocalizedString.MUSEUM, "MÜZE");
            Strings.Add(LocalizedString.POWERUPS, "JOKERLER");
            Strings.Add(LocalizedString.HOME, "ANA MENÜ ");
            Strings.Add(LocalizedString.LEADERBOARDS, "LİDER TABLOLARI");
            Strings.Add(LocalizedString.RANKS, "SIRALAMALAR");
            Strings.Add(LocalizedString.SHOP, "MAĞAZA");

            // shop header - sections
            Strings.Add(LocalizedString.CARDS, "KARTLAR");
            Strings.Add(LocalizedString.PACKS, "PAKETLER");
            Strings.Add(LocalizedString.COINS, "MADENİ PARALAR");
            Strings.Add(LocalizedString.GEMS, "MÜCEVHERLER");
            
            // shop header - daily offer
            Strings.Add(LocalizedString.SPECIAL_OFFER, "ÖZEL TEKLİF");
            Strings.Add(LocalizedString.NEW_CARDS_WILL_APPEAR_IN, "YENİ KARTLAR 1.5 SAAT SONRA ORTAYA ÇIKAR");
            Strings.Add(LocalizedString.THIS_LIMITED_OFFER_IS_A_ONE_TIME_PURCHASE, "BU SINIRLI TEKLİF TEK SEFERLİKTİR");
            
            // museum - card rarities
            Strings.Add(LocalizedString.COMMON, "YAYGIN");
            Strings.Add(LocalizedString.RARE, "ENDER");
            // Keys may share text: EPIC here matches the first word of LEGENDARY_LEAGUE, which the
            // dictionary allows because only the keys must be unique.
            Strings.Add(LocalizedString.EPIC, "EFSANEVİ");
            
            // museum - grouping options
            Strings.Add(LocalizedString.BY_CATEGORY, "KATEGORİYE GÖRE");
            Strings.Add(LocalizedString.BY_LEAGUE, "LİGE GÖRE");
            Strings.Add(LocalizedString.BY_RARITY, "ENDERLİĞE GÖRE");

            // buttons
            Strings.Add(LocalizedString.OK, "OK");
            Strings.Add(LocalizedString.CANCEL, "İPTAL");
            Strings.Add(LocalizedString.CONTINUE, "DEVAM");
            Strings.Add(LocalizedString.RETRY, "YENİDEN DENE");
            Strings.Add(LocalizedString.BACK, "GERİ");
            
            // nickname screen
            Strings.Add(LocalizedString.SCREEN_NICKNAME_TITLE, "KULLANICI ADINI SEÇ");
            // The empty value keeps this key present, so a lookup returns "" rather than failing.
            Strings.Add(LocalizedString.SCREEN_NICKNAME_CREATE_PROFILE, string.Empty);
            Strings.Add(LocalizedString.SCREEN_NICKNAME_PLACEHOLDER, "Kullanıcı adını gir");
            Strings.Add(LocalizedString.SCREEN_NICKNAME_MESSAGE, "Anılmak istediğin kullanıcı adını gir");
            Strings.Add(LocalizedString.SCREEN_NICKNAME_NAME_TAKEN, "Bu kullanıcı adı zaten alınmış. Başka bir tane deneyin.");
            // The length and character limits in this message are text only; nothing in this table
            // checks a nickname against them.
            Strings.Add(LocalizedString.SCREEN_NICKNAME_INVALID_NAME, "Kullanıcı adı 3-15 karakter içermelidir. Geçerli karakterler A-Z ve 0-9'dur.");
            
            // game play screen
            Strings.Add(LocalizedString.GLOBAL, "KÜRESEL");
            Strings.Add(LocalizedString.PLAY, "OYNA");
            // The placeholders follow string.Format rules: formatting with 2 and 10 gives "SORU
            // 2/10". Passing fewer than two arguments throws FormatException.
            Strings.Add(LocalizedString.QUESTION_X0_OF_X1, "SORU {0}/{1}");
            Strings.Add(LocalizedString.THEME, "TEMA:");
            Strings.Add(LocalizedString.TIME, "SÜRE:");
            Strings.Add(LocalizedString.SECONDS, "SANİYE");
            
            // game complete screen
            Strings.Add(LocalizedString.CONGRATULATIONS, "TEBRİKLER!");
            Strings.Add(LocalizedString.YOU_WON, "KAZANDIN!");
            Strings.Add(LocalizedString.DRAW, "BERABERLİK");
            Strings.Add(LocalizedString.YOU_LOST, "KAYBETTİN");
            Strings.Add(LocalizedString.BETTER_LUCK_NEXT_TIME, "BİR DAHAKİ SEFERE ARTIK");
            // {0} is the number of points still needed, as in English.
            Strings.Add(LocalizedString.X_MORE_POINTS_TO_LEVEL_UP, "KADEMENİ YÜKSELTMEK İÇİN {0} PUAN DAHA LAZIM");
            
            // lobby
            Strings.Add(LocalizedString.NO_INTERNET, "İnternet bağlantını kontrol et");
            // The lobby status lines use sentence case and end with three separate periods, while
            // the headers and buttons around them are all upper case.
            Strings.Add(LocalizedString.CONNECTING_TO_THE_GAME, "Oyuna bağlanıyor...");
            Strings.Add(LocalizedString.SEARCHING_FOR_A_MATCH, "MAÇ ARANIYOR");
            Strings.Add(LocalizedString.WAITING_FOR_THE_OPPONENT, "Rakip bekleniyor...");
            Strings.Add(LocalizedString.LEAVE_QUEUE, "SIRADAN ÇIK");
            Strings.Add(LocalizedString.NO_MATCH, "Şu anda bir rakip bulunamıyor. Lütfen bekle ya da akşam saat 7'den sonra dene");
            
            // card labels
            Strings.Add(LocalizedString.ASSIST, "ASİST");
            Strings.Add(LocalizedString.ATTACK, "HÜCUM");
            Strings.Add(LocalizedString.DEFENCE, "SAVUNMA");
            Strings.Add(LocalizedString.IN_USE, "AKTİF");
            
            // settings
            Strings.Add(LocalizedString.SETTINGS, "AYARLAR");
            Strings.Add(LocalizedString.LANGUAGE, "DİL");
            // Each language name is written in its own language, so ENGLISH stays in English while
            // TURKISH reads TÜRKÇE.
            Strings.Add(LocalizedString.ENGLISH, "ENGLISH");
            Strings.Add(LocalizedString.TURKISH, "TÜRKÇE");
            // These four keys, and the two that follow, have entries with empty text, so they
            // resolve to an empty string.
            Strings.Add(LocalizedString.MUSIC, string.Empty);
            Strings.Add(LocalizedString.SOUND_EFFECTS, string.Empty);
            Strings.Add(LocalizedString.ON, string.Empty);
            Strings.Add(LocalizedString.OFF, string.Empty);
            Strings.Add(LocalizedString.CHANGE_NICKNAME, "KULLANICI ADINI DEĞİŞTİR");
            Strings.Add(LocalizedString.CHANGE, "DEĞİŞTİR");
            
            // shop
            Strings.Add(LocalizedString.LEGEND, "EFSANE");
            Strings.Add(LocalizedString.FREE_PACK, "BEDAVA PAKET");
            Strings.Add(LocalizedString.DAILY_PACK, "GÜNLÜK PAKET");
            Strings.Add(LocalizedString.TAP_TO_UNLOCK, "AÇMAK İÇİN DOKUN");
            // The \n escape is a newline character, so this label always breaks into two lines
            // wherever it is drawn.
            Strings.Add(LocalizedString.OPEN_NOW, "ŞİMDİ\nAÇ");
            Strings.Add(LocalizedString.COLLECT, "TOPLA");
            // One placeholder: formatting with 3 gives "LİG 3".
            Strings.Add(LocalizedString.LEAGUE_X, "LİG {0}");
            Strings.Add(LocalizedString.FREE_COINS, "BEDAVA MADENİ PARA");
            
            // season countdown units
            Strings.Add(LocalizedString.H, "S");
            Strings.Add(LocalizedString.M, "D");
            Strings.Add(LocalizedString.S, "SN");
            Strings.Add(LocalizedString.D, "[D]");
            
            // pack summary screen
            Strings.Add(LocalizedString.PLAYERS, "OYUNCULAR");
            Strings.Add(LocalizedString.COACHES, "TEKNİK DİREKTÖRLER");
            Strings.Add(LocalizedString.TROPHIES, "KUPALAR");
            Strings.Add(LocalizedString.MATCHES, "MAÇLAR");
            Strings.Add(LocalizedString.HISTORIC_MATCHES, "TARİHİ MAÇLAR");
            Strings.Add(LocalizedString.CLUB, "KULÜP");
            Strings.Add(LocalizedString.FANS, "TARAFTAR");
            
            // card detail screens
            Strings.Add(LocalizedString.UPGRADE, "YÜKSELTME");
            Strings.Add(LocalizedString.UPGRADE_TO_LEARN_MORE, "DAHA FAZLA ÖĞRENMEK İÇİN YÜKSELT");
            Strings.Add(LocalizedString.LEVEL, "SEVİYE");
            // LVL and MAX are short forms of LEVEL and MAX_LEVEL; for example, SVY abbreviates
            // SEVİYE.
            Strings.Add(LocalizedString.LVL, "SVY");
            Strings.Add(LocalizedString.MAX_LEVEL, "MAKS SEVİYE");
            Strings.Add(LocalizedString.MAX, "MAKS");
            // This is a two-placeholder template like QUESTION_X0_OF_X1: chapter 2 of 5 formats as
            // "BÖLÜM 2/5", and LEVEL_X0_X1 works the same way.
            Strings.Add(LocalizedString.CHAPTER_X0_X1, "BÖLÜM {0}/{1}");
            Strings.Add(LocalizedString.LEVEL_X0_X1, "SEVİYE {0}/{1}");
            Strings.Add(LocalizedString.NOT_ENOUGH_COINS, "YETERLİ MADENİ PARALAR YOK");
            Strings.Add(LocalizedString.NOT_ENOUGH_GEMS, "YETERLİ MÜCEVHERLER YOK");
            Strings.Add(LocalizedString.CLOSE, "KAPAT");
            
            // mentors
            Strings.Add(LocalizedString.MENTOR_1_NAME, "JURGEN KLOPP");
            Strings.Add(LocalizedString.MENTOR_2_NAME, "JAMIE CARRAGHER");
            Strings.Add(LocalizedString.MENTOR_3_NAME, "JOHN BARNES");
            Strings.Add(LocalizedString.MENTOR_4_NAME, "KENNY DALGLISH");
            
            // Card keys come in blocks that share their leading digits (11xx, 12xx, 13xx and so
            // on). Within each block the numbers run consecutively from 01 with no gaps; this one
            // runs from 1101 to 1127. A card key with no line here has no Turkish entry at all.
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
            
            // Block 12xx has eleven entries, 1201 to 1211. Some of its text repeats entries from
            // the 11xx block and the mentor list.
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
            
            // These titles contain years, a colon and ampersands but no {n} placeholders, so they
            // are plain literals rather than format templates.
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
            
            // Every entry in this block follows the same shape: "V", then the opponent, then a
            // year in parentheses.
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
            
            // The 21xx and 24xx blocks stand apart from the 11xx to 16xx run; this table has no
            // 22xx or 23xx keys.
            Strings.Add(LocalizedString.CARD_2101, "GRAEME SOUNESS");
            Strings.Add(LocalizedString.CARD_2102, "FERNANDO TORRES");
            
            Strings.Add(LocalizedString.CARD_2401, "V EVERTON (2001)");
            Strings.Add(LocalizedString.CARD_2402, "V MANCHESTER UTD (2014)");
            Strings.Add(LocalizedString.CARD_2403, "V NEWCASTLE UTD (1996)");
        }
    }
}
