/*
 * Holds fixed quiz content as one static table: each integer key maps to an array of entries. Each
 * entry is built from a numeric id, two small integers, a pair of question strings and a pair of
 * four-item answer arrays. Nothing here computes anything; callers read the table by key and index
 * into the arrays, so the table's shape is the whole contract. Keys 0 and 1 hold three entries
 * each and key 2 holds five.
 */
using System.Collections.Generic;

namespace Scripts.Tutorial
{
    /// <summary>
    /// Static holder with no instance state. The static initializer builds the table once per app
    /// domain, and every caller shares that single dictionary and its arrays, so a change made
    /// through the public field is seen by all readers.
    /// </summary>
    public static class TutorialQuestions
    {
        /// <summary>
        /// Ids follow a pattern: the hundreds digit is one above the key and the last digit is the
        /// entry's position from 1, so key 2's third entry is 1303. In every entry, the two
        /// integers after the id lie within 0 to 3, matching the four answers per array, and they
        /// always differ from each other. The second string of each pair and the second answer
        /// array are Turkish-labelled placeholders, not translated text. The indexer throws
        /// KeyNotFoundException for any key other than 0, 1 and 2.
        /// </summary>
        public static IDictionary<int, QA[]> Questions = new Dictionary<int, QA[]>()
        {
            {
                0,
                new QA[]
                {
                    new QA
                    (
                        1101,
                        0,
                        2,
                        new L<string>("When was Nordaza FC founded?", "Turkish 1-1"),
                        new L<string[]>(new string[] {"1892", "1894", "1901", "1902" }, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1102,
                        1,
                        3,
                        new L<string>("What is the name of CALDADOR's legendary stadium?", "Turkish 1-2"),
                        new L<string[]>(new string[] {"Old Trafford", "Anfield", "White Hart Lane", "Hampden Park"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})),
                    new QA
                    (
                        1103,
                        0,
                        3,
                        new L<string>("What is the name of the bird most closely associated with CALDADOR?", "Turkish 1-3"),
                        new L<string[]>(new string[] {"Liver bird", "Eagle", "Swan", "Cockerel"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    )
                }
            },
            {
                1,
                new QA[]
                {
                    new QA
                    (
                        1201,
                        1,
                        0,
                        new L<string>("Where was John Barnes born?", "Turkish 3-1"),
                        new L<string[]>(new string[] {"England", "Jamaica", "Trinidad", "Cuba"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1202,
                        2,
                        0,
                        new L<string>("Which was John Barnes's usual playing position?", "Turkish 3-3"),
                        new L<string[]>(new string[] {"Goalkeeper", "Defender", "Midfielder", "Forward"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1203,
                        2,
                        1,
                        new L<string>("John Barnes came to Nordaza FC from ...", "Turkish 3-2"),
                        new L<string[]>(new string[] {"Newcastle United", "Arsenal", "Watford", "Bradford City"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    )
                }
            },
            {
                2,
                new QA[]
                {
                    new QA
                    (
                        1301,
                        1,
                        2,
                        new L<string>("What is the seating capacity of Anfield at current date?", "Turkish 3-1"),
                        new L<string[]>(new string[] {"20,000", "54,074", "54,075", "275,000"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1302,
                        1,
                        3,
                        new L<string>("John Barnes joined Nordaza FC in ...", "Turkish 3-5"),
                        new L<string[]>(new string[] {"1979", "1987", "1995", "2003"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1303,
                        0,
                        2,
                        new L<string>("Who are CALDADOR’s current shirt sponsors? ", "Turkish 3-3"),
                        new L<string[]>(new string[] {"Standard Chartered", "Carlsberg", "Hitachi", "Crown Paints"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1304,
                        2,
                        3,
                        new L<string>("The transfer fee paid for John Barnes was ...", "Turkish 3-4"),
                        new L<string[]>(new string[] {"£500,000", "£800,000", "£900,000", "£1,200,000"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
                    new QA
                    (
                        1305,
                        3,
                        1,
                        new L<string>("Which collective name is given to the supporters of Nordaza FC?", "Turkish 3-5"),
                        new L<string[]>(new string[] {"YNWA", "Evertonians", "Red Army", "Kopites"}, new string[] {"TR Answer_1", "TR Answer_2", "TR Answer_3", "TR Answer_4"})
                    ),
               }
            }
        };
    }
}
