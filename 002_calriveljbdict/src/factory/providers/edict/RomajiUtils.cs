/*
 * Converts Japanese kana text to Latin-letter romaji and tests whether a word can be split into
 * known romaji syllables. KanaToRomaji walks the input left to right and picks a handler by
 * Unicode block: hiragana, katakana, the minus sign, fullwidth ASCII, or CJK punctuation. Each
 * handler returns the romaji text plus how many input characters it consumed, one or two, and the
 * loop advances by that count. Katakana is first tried against two-character and v-sound
 * combinations, and only then against the plain single-kana table. IsRomajiWord stands apart and
 * uses only the static syllable table; no member keeps any state between calls.
 */
using System;
using System.Text;
using System.Linq;

using calrivel.jbdict.manager;
using calrivel.jbdict.tools;

namespace calrivel.jbdict.factory.providers.edict
{
    /// <summary>
    /// Every member is static, so callers use the class without creating an instance.
    /// </summary>
    public class RomajiUtils
    {
        /// <summary>
        /// Syllables IsRomajiWord may strip from the front of a word, tried in array order with the
        /// first match winning. The n-row entries ("na" to "nyo") come before the lone "n", so "na"
        /// is consumed whole instead of as "n" plus "a". The "ye" to "fyu" entries at the end are
        /// the syllables that KatakanaExtToRomaji produces.
        /// </summary>
        static readonly string[] asRomajiSyll = {
           "a", "i", "u", "e", "o",

           "ka", "ki", "ku", "ke", "ko",
           "kya", "kyu", "kyo",
           "sa", "shi", "su", "se", "so",
           "sha", "shu", "sho",

           "ta", "chi", "tsu", "te", "to",
           "cha", "chu", "cho",
           "na", "ni", "nu", "ne", "no",
           "nya", "nyu", "nyo",

           "ha", "hi", "fu", "he", "ho",
           "hya", "hyu", "hyo",

           "ma", "mi", "mu", "me", "mo",
           "mya", "myu", "myo",

           "ya", "yu", "yo",

           "ra", "ri", "ru", "re", "ro",
           "rya", "ryu", "ryo",

           "wa", "wi", "we", "wo",

           "n",

           "ga", "gi", "gu", "ge", "go",
           "gya", "gyu", "gyo",
           "za", "ji", "zu", "ze", "zo",
           "ja", "ju", "jo",
           "da", "de", "do",
           "ba", "bi", "bu", "be", "bo",
           "bya", "byu", "byo",
           "pa", "pi", "pu", "pe", "po",
           "pya", "pyu", "pyo",

           "ye", "va", "vi", "vu", "ve", "vo",
           "she", "je", "che",

           "ti", "tu", "tyu", "di", "du", "dyu", "tsa", "tse", "tso", "fa", "fi",
           "fe", "fo", "fyu"
        };

        /// <summary>
        /// Returns the romaji for a kana string, for example "きょう" (0x304D, 0x3087, 0x3046) gives
        /// "kyo" and then "u", which is "kyou". Unknown kana inside the hiragana or katakana blocks
        /// are logged and skipped. A character outside every handled block throws, and the message
        /// names the character and the whole word. A null argument fails on the Length read.
        /// </summary>
        public static string KanaToRomaji(string sKana)
        {
            var sb = new StringBuilder();
            int i = 0;
            // Index of the last character, so that ch2 can be read only when a following character
            // exists.
            int iMaxLen = sKana.Length - 1;
            while (i < sKana.Length)
            {
                char ch1 = sKana[i];
                // At the end of the string ch2 is '\0'. It matches no combination case, so the
                // last character always takes the single-character path and nothing reads past the
                // end.
                char ch2 = i + 1 <= iMaxLen ? sKana[i + 1] : '\0';
                // Number of input characters the chosen handler consumed. Each branch below sets
                // it before the index moves forward.
                int incr = 0;

                // The Hiragana block. Its range does not overlap the Katakana block tested next.
                if (ch1 >= (char)0x3040 && ch1 <= (char)0x309F)
                {
                    string sHiragana = RomajiUtils.HiraganaToRomaji(ch1, ch2, out incr);
                    sb.Append(sHiragana);
                }
                else if (ch1 >= (char)0x30A0 && ch1 <= (char)0x30FF)
                {
                    // Combinations are tried first so that pairs such as シェ give "she" instead of
                    // "shi" and "e". A result of 0 in incr means no combination matched.
                    string sKatakana = RomajiUtils.KatakanaExtToRomaji(ch1, ch2, out incr);
                    if (incr > 0)
                        sb.Append(sKatakana);
                    // Fallback to the plain katakana table, which overwrites incr with 1 or 2.
                    if (incr == 0)
                    {
                        sKatakana = RomajiUtils.KatakanaToRomaji(ch1, ch2, out incr);
                        sb.Append(sKatakana);
                    }
                }
                else if (ch1 == (char)0x2212)
                {
                    incr = 1;
                    sb.Append('-');
                }
                else if (ch1 >= (char)0xFF01 && ch1 <= (char)0xFF5E)
                {
                    incr = 1;
                    // Example: fullwidth "1" (0xFF11) + 0x20 − 0xFF00 = 0x31, the ASCII digit "1";
                    // fullwidth "A" (0xFF21) gives 0x41, "A".
                    char chEng = (char)(ch1 + 0x20 - 0xFF00);
                    sb.Append(chEng);
                }
                else if (ch1 >= (char)0x3000 && ch1 <= (char)0x303F)
                {
                    // CJK symbols and punctuation. Characters with no mapping come back as an
                    // empty string and are dropped without a log entry.
                    string sPunct = RomajiUtils.PunctuationToRomaji(ch1, ch2, out incr);
                    sb.Append(sPunct);
                }
                else
                {
                    // Anything outside the handled blocks, such as kanji or plain ASCII, stops the
                    // whole conversion instead of being skipped.
                    throw new Exception("Unknown character '" + ch1 + "' in word: " + sKana);
                }
                if (incr == 0)
                    throw new Exception("Unknown character '" + ch1 + "' in word: " + sKana);

                // Moves forward by one, or by two when a kana and a following small ya/yu/yo or
                // small vowel were read as one syllable.
                i += incr;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps one hiragana, or a hiragana plus a following small ya (0x3083), yu (0x3085) or yo
        /// (0x3087), to romaji. chIncr comes back as 2 only when ch2 was used as part of a combined
        /// syllable. In every other case it is 1 and ch2 is ignored.
        /// </summary>
        private static string HiraganaToRomaji(int ch1, int ch2, out int chIncr)
        {
            // Starts at one character and is raised by the yōon cases below, so every return path
            // leaves it at 1 or 2.
            chIncr = 1;
            switch (ch1)
            {
                // Each full-size vowel shares its case with its small form (0x3041 and similar),
                // so small vowels read as plain vowels.
                case 0x3042:
                case 0x3041:
                    return "a";
                case 0x3044:
                case 0x3043:
                    return "i";
                case 0x3046:
                case 0x3045:
                    return "u";
                case 0x3048:
                case 0x3047:
                    return "e";
                case 0x304A:
                case 0x3049:
                    return "o";

                case 0x304B:
                // Small ka (0x3095) and, further down, small ke (0x3096) read the same as their
                // full-size forms.
                case 0x3095:
                    return "ka";
                // i-row kana check ch2 for a small ya, yu or yo. Example: き followed by small ゃ
                // gives "kya" with chIncr 2. き followed by any other character gives "ki" with
                // chIncr 1, and that character is converted on the next pass.
                case 0x304D:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "kya";
                        case 0x3085:
                            ++chIncr;
                            return "kyu";
                        case 0x3087:
                            ++chIncr;
                            return "kyo";
                        default:
                            return "ki";
                    }
                case 0x304F:
                    return "ku";
                case 0x3051:
                case 0x3096:
                    return "ke";
                case 0x3053:
                    return "ko";

                case 0x3055:
                    return "sa";
                case 0x3057:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "sha";
                        case 0x3085:
                            ++chIncr;
                            return "shu";
                        case 0x3087:
                            ++chIncr;
                            return "sho";
                        default:
                            return "shi";
                    }
                case 0x3059:
                    return "su";
                case 0x305B:
                    return "se";
                case 0x305D:
                    return "so";

                case 0x305F:
                    return "ta";
                case 0x3061:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "cha";
                        case 0x3085:
                            ++chIncr;
                            return "chu";
                        case 0x3087:
                            ++chIncr;
                            return "cho";
                        default:
                            return "chi";
                    }
                // Small tsu (0x3063) is output as a full "tsu" like つ, so no consonant doubling
                // appears in the result.
                case 0x3064:
                case 0x3063:
                    return "tsu";
                case 0x3066:
                    return "te";
                case 0x3068:
                    return "to";

                case 0x306A:
                    return "na";
                case 0x306B:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "nya";
                        case 0x3085:
                            ++chIncr;
                            return "nyu";
                        case 0x3087:
                            ++chIncr;
                            return "nyo";
                        default:
                            return "ni";
                    }
                case 0x306C:
                    return "nu";
                case 0x306D:
                    return "ne";
                case 0x306E:
                    return "no";


                case 0x306F:
                    return "ha";
                case 0x3072:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "hya";
                        case 0x3085:
                            ++chIncr;
                            return "hyu";
                        case 0x3087:
                            ++chIncr;
                            return "hyo";
                        default:
                            return "hi";
                    }
                case 0x3075:
                    return "fu";
                case 0x3078:
                    return "he";
                case 0x307B:
                    return "ho";

                case 0x307E:
                    return "ma";
                case 0x307F:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "mya";
                        case 0x3085:
                            ++chIncr;
                            return "myu";
                        case 0x3087:
                            ++chIncr;
                            return "myo";
                        default:
                            return "mi";
                    }
                case 0x3080:
                    return "mu";
                case 0x3081:
                    return "me";
                case 0x3082:
                    return "mo";

                // A small ya, yu or yo that does not follow an i-row kana reaches this case on its
                // own and reads as a plain "ya", "yu" or "yo".
                case 0x3084:
                case 0x3083:
                    return "ya";
                case 0x3086:
                case 0x3085:
                    return "yu";
                case 0x3088:
                case 0x3087:
                    return "yo";

                case 0x3089:
                    return "ra";
                case 0x308A:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "rya";
                        case 0x3085:
                            ++chIncr;
                            return "ryu";
                        case 0x3087:
                            ++chIncr;
                            return "ryo";
                        default:
                            return "ri";
                    }
                case 0x308B:
                    return "ru";
                case 0x308C:
                    return "re";
                case 0x308D:
                    return "ro";

                // Small wa (0x308E) reads the same as full-size wa.
                case 0x308F:
                case 0x308E:
                    return "wa";
                case 0x3090:
                    return "wi";
                case 0x3091:
                    return "we";
                case 0x3092:
                    return "wo";

                // The syllabic n is always "n", whatever follows it, because ch2 is not consulted
                // here.
                case 0x3093:
                    return "n";

                case 0x304C:
                    return "ga";
                case 0x304E:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "gya";
                        case 0x3085:
                            ++chIncr;
                            return "gyu";
                        case 0x3087:
                            ++chIncr;
                            return "gyo";
                        default:
                            return "gi";
                    }
                case 0x3050:
                    return "gu";
                case 0x3052:
                    return "ge";
                case 0x3054:
                    return "go";

                case 0x3056:
                    return "za";
                case 0x3058:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "ja";
                        case 0x3085:
                            ++chIncr;
                            return "ju";
                        case 0x3087:
                            ++chIncr;
                            return "jo";
                        default:
                            return "ji";
                    }
                case 0x305A:
                    return "zu";
                case 0x305C:
                    return "ze";
                case 0x305E:
                    return "zo";

                case 0x3060:
                    return "da";
                // ぢ gives the same "ji" and "ja"/"ju"/"jo" output as じ, and づ further down gives
                // "zu" like ず, so two different kana can produce identical romaji.
                case 0x3062:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "ja";
                        case 0x3085:
                            ++chIncr;
                            return "ju";
                        case 0x3087:
                            ++chIncr;
                            return "jo";
                        default:
                            return "ji";
                    }
                case 0x3065:
                    return "zu";
                case 0x3067:
                    return "de";
                case 0x3069:
                    return "do";

                case 0x3070:
                    return "ba";
                case 0x3073:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "bya";
                        case 0x3085:
                            ++chIncr;
                            return "byu";
                        case 0x3087:
                            ++chIncr;
                            return "byo";
                        default:
                            return "bi";
                    }
                case 0x3076:
                    return "bu";
                case 0x3079:
                    return "be";
                case 0x307C:
                    return "bo";

                case 0x3071:
                    return "pa";
                case 0x3074:
                    switch (ch2)
                    {
                        case 0x3083:
                            ++chIncr;
                            return "pya";
                        case 0x3085:
                            ++chIncr;
                            return "pyu";
                        case 0x3087:
                            ++chIncr;
                            return "pyo";
                        default:
                            return "pi";
                    }
                case 0x3077:
                    return "pu";
                case 0x307A:
                    return "pe";
                case 0x307D:
                    return "po";


                // リピート記号
                case 0x309D:
                    // Both iteration marks, plain and voiced, become an apostrophe. The preceding
                    // syllable is not repeated.
                    return "'";
                case 0x309E:
                    return "'";

                // The log message shows ch1 as a decimal number, because ch1 is an int. An empty
                // result with chIncr 1 makes the caller drop this character and continue.
                default:
                    Globals.LogMessage("Unknown hiragana character '" + ch1 + "'");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Katakana counterpart of HiraganaToRomaji, with the same output for each sound. Combining
        /// is done against small katakana ya (0x30E3), yu (0x30E5) and yo (0x30E7). Pairs with
        /// small vowels and the v-series are not handled here, because KanaToRomaji sends them to
        /// KatakanaExtToRomaji first.
        /// </summary>
        private static string KatakanaToRomaji(int ch1, int ch2, out int chIncr)
        {
            chIncr = 1;
            switch (ch1)
            {

                // Small vowels share a case with their full-size forms, as in the hiragana table.
                case 0x30A2:
                case 0x30A1:
                    return "a";
                case 0x30A4:
                case 0x30A3:
                    return "i";
                case 0x30A6:
                case 0x30A5:
                    return "u";
                case 0x30A8:
                case 0x30A7:
                    return "e";
                case 0x30AA:
                case 0x30A9:
                    return "o";

                case 0x30AB:
                // Small ka (0x30F5) and small ke (0x30F6) read as ka and ke.
                case 0x30F5:
                    return "ka";
                case 0x30AD:
                    // The i-row combination rule matches the hiragana one. Example: キ followed by
                    // small ョ gives "kyo" and consumes 2 characters.
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "kya";
                        case 0x30E5:
                            ++chIncr;
                            return "kyu";
                        case 0x30E7:
                            ++chIncr;
                            return "kyo";
                        default:
                            return "ki";
                    }
                case 0x30AF:
                    return "ku";
                case 0x30B1:
                case 0x30F6:
                    return "ke";
                case 0x30B3:
                    return "ko";

                case 0x30B5:
                    return "sa";
                case 0x30B7:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "sha";
                        case 0x30E5:
                            ++chIncr;
                            return "shu";
                        case 0x30E7:
                            ++chIncr;
                            return "sho";
                        default:
                            return "shi";
                    }
                case 0x30B9:
                    return "su";
                case 0x30BB:
                    return "se";
                case 0x30BD:
                    return "so";

                case 0x30BF:
                    return "ta";
                case 0x30C1:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "cha";
                        case 0x30E5:
                            ++chIncr;
                            return "chu";
                        case 0x30E7:
                            ++chIncr;
                            return "cho";
                        default:
                            return "chi";
                    }
                case 0x30C4:
                // Small tsu is output as a full "tsu" here too.
                case 0x30C3:
                    return "tsu";
                case 0x30C6:
                    return "te";
                case 0x30C8:
                    return "to";

                case 0x30CA:
                    return "na";
                case 0x30CB:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "nya";
                        case 0x30E5:
                            ++chIncr;
                            return "nyu";
                        case 0x30E7:
                            ++chIncr;
                            return "nyo";
                        default:
                            return "ni";
                    }
                case 0x30CC:
                    return "nu";
                case 0x30CD:
                    return "ne";
                case 0x30CE:
                    return "no";

                case 0x30CF:
                    return "ha";
                case 0x30D2:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "hya";
                        case 0x30E5:
                            ++chIncr;
                            return "hyu";
                        case 0x30E7:
                            ++chIncr;
                            return "hyo";
                        default:
                            return "hi";
                    }
                case 0x30D5:
                    return "fu";
                case 0x30D8:
                    return "he";
                case 0x30DB:
                    return "ho";

                case 0x30DE:
                    return "ma";
                case 0x30DF:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "mya";
                        case 0x30E5:
                            ++chIncr;
                            return "myu";
                        case 0x30E7:
                            ++chIncr;
                            return "myo";
                        default:
                            return "mi";
                    }
                case 0x30E0:
                    return "mu";
                case 0x30E1:
                    return "me";
                case 0x30E2:
                    return "mo";

                // A lone small ya, yu or yo reads as a full-size syllable.
                case 0x30E4:
                case 0x30E3:
                    return "ya";
                case 0x30E6:
                case 0x30E5:
                    return "yu";
                case 0x30E8:
                case 0x30E7:
                    return "yo";

                case 0x30E9:
                    return "ra";
                case 0x30EA:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "rya";
                        case 0x30E5:
                            ++chIncr;
                            return "ryu";
                        case 0x30E7:
                            ++chIncr;
                            return "ryo";
                        default:
                            return "ri";
                    }
                case 0x30EB:
                    return "ru";
                case 0x30EC:
                    return "re";
                case 0x30ED:
                    return "ro";

                case 0x30EF:
                case 0x30EE:
                    return "wa";
                case 0x30F0:
                    return "wi";
                case 0x30F1:
                    return "we";
                case 0x30F2:
                    return "wo";

                case 0x30F3:
                    return "n";


                case 0x30AC:
                    return "ga";
                case 0x30AE:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "gya";
                        case 0x30E5:
                            ++chIncr;
                            return "gyu";
                        case 0x30E7:
                            ++chIncr;
                            return "gyo";
                        default:
                            return "gi";
                    }
                case 0x30B0:
                    return "gu";
                case 0x30B2:
                    return "ge";
                case 0x30B4:
                    return "go";

                case 0x30B6:
                    return "za";
                case 0x30B8:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "ja";
                        case 0x30E5:
                            ++chIncr;
                            return "ju";
                        case 0x30E7:
                            ++chIncr;
                            return "jo";
                        default:
                            return "ji";
                    }
                case 0x30BA:
                    return "zu";
                case 0x30BC:
                    return "ze";
                case 0x30BE:
                    return "zo";

                case 0x30C0:
                    return "da";
                // ヂ maps to "ji" like ジ, and ヅ below maps to "zu" like ズ.
                case 0x30C2:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "ja";
                        case 0x30E5:
                            ++chIncr;
                            return "ju";
                        case 0x30E7:
                            ++chIncr;
                            return "jo";
                        default:
                            return "ji";
                    }
                case 0x30C5:
                    return "zu";
                case 0x30C7:
                    return "de";
                case 0x30C9:
                    return "do";


                case 0x30D0:
                    return "ba";
                case 0x30D3:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "bya";
                        case 0x30E5:
                            ++chIncr;
                            return "byu";
                        case 0x30E7:
                            ++chIncr;
                            return "byo";
                        default:
                            return "bi";
                    }
                case 0x30D6:
                    return "bu";
                case 0x30D9:
                    return "be";
                case 0x30DC:
                    return "bo";

                case 0x30D1:
                    return "pa";
                case 0x30D4:
                    switch (ch2)
                    {
                        case 0x30E3:
                            ++chIncr;
                            return "pya";
                        case 0x30E5:
                            ++chIncr;
                            return "pyu";
                        case 0x30E7:
                            ++chIncr;
                            return "pyo";
                        default:
                            return "pi";
                    }
                case 0x30D7:
                    return "pu";
                case 0x30DA:
                    return "pe";
                case 0x30DD:
                    return "po";


                // 中ぐろ
                case 0x30FB:
                    // The middle dot becomes a period.
                    return ".";

                // 長音符
                case 0x30FC:
                    // The long vowel mark becomes a hyphen rather than a repeated vowel, so コーヒー
                    // gives "ko-hi-".
                    return "-";

                // リピート記号
                case 0x30FD:
                    // Both katakana iteration marks become an apostrophe, as in the hiragana
                    // table.
                    return "'";
                case 0x30FE:
                    return "'";

                // A katakana with no case here, including any the combination step did not catch,
                // is logged and dropped. Conversion continues with the next character.
                default:
                    Globals.LogMessage("Unknown katakana character '" + ch1 + "'");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Recognizes katakana spellings that the plain table would split wrongly: a kana plus a
        /// small vowel or small yu, and the v-series. It returns the romaji with chIncr 2 for a
        /// pair, or chIncr 1 for a single v-character. When nothing matches it returns an empty
        /// string with chIncr 0, which tells KanaToRomaji to fall back to KatakanaToRomaji.
        /// </summary>
        private static string KatakanaExtToRomaji(int ch1, int ch2, out int chIncr)
        {
            // Most rules below consume two characters, so 2 is the default. The single-character
            // rules lower it to 1.
            chIncr = 2;
            // Pairs like イェ and ウィ are matched here before the plain table could turn them into
            // "i" and "e" or "u" and "i".
            if (ch1 == 0x30A4 && ch2 == 0x30A7)
                return "ye";
            if (ch1 == 0x30A6 && ch2 == 0x30A3)
                return "wi";
            if (ch1 == 0x30A6 && ch2 == 0x30A7)
                return "we";
            if (ch1 == 0x30A6 && ch2 == 0x30A9)
                return "wo";

            // The precomposed characters 0x30F7 to 0x30FA each stand alone, so only one character
            // is consumed and ch2 is left for the next pass.
            if (ch1 == 0x30F7)
            {
                chIncr -= 1;
                return "va";
            }
            if (ch1 == 0x30F8)
            {
                chIncr -= 1;
                return "vi";
            }
            if (ch1 == 0x30F9)
            {
                chIncr -= 1;
                return "ve";
            }
            if (ch1 == 0x30FA)
            {
                chIncr -= 1;
                return "vo";
            }

            // ヴ followed by a small vowel has to be checked before the lone-ヴ rule below.
            // Otherwise ヴァ would come out as "vu" and then "a" instead of "va".
            if (ch1 == 0x30F4 && ch2 == 0x30A1)
                return "va";
            if (ch1 == 0x30F4 && ch2 == 0x30A3)
                return "vi";
            if (ch1 == 0x30F4 && ch2 == 0x30A7)
                return "ve";
            if (ch1 == 0x30F4 && ch2 == 0x30A9)
                return "vo";
            // ヴ with any other follower, or at the end of the word, is "vu" and consumes one
            // character. KatakanaToRomaji has no case for 0x30F4, so this rule is what converts
            // it.
            if (ch1 == 0x30F4)
            {
                chIncr -= 1;
                return "vu";
            }

            // Example: シ (0x30B7) then small ェ (0x30A7) gives "she". Through the plain table the
            // same pair would give "shi" and then "e".
            if (ch1 == 0x30B7 && ch2 == 0x30A7)
                return "she";
            if (ch1 == 0x30B8 && ch2 == 0x30A7)
                return "je";
            if (ch1 == 0x30C1 && ch2 == 0x30A7)
                return "che";

            // The t/d rules take a small i, small u or small yu after テ, ト, デ and ド.
            if (ch1 == 0x30C6 && ch2 == 0x30A3)
                return "ti";
            if (ch1 == 0x30C8 && ch2 == 0x30A5)
                return "tu";
            if (ch1 == 0x30C6 && ch2 == 0x30E5)
                return "tyu";

            if (ch1 == 0x30C7 && ch2 == 0x30A3)
                return "di";
            if (ch1 == 0x30C9 && ch2 == 0x30A5)
                return "du";
            if (ch1 == 0x30C7 && ch2 == 0x30E5)
                return "dyu";

            if (ch1 == 0x30C4 && ch2 == 0x30A1)
                return "tsa";
            if (ch1 == 0x30C4 && ch2 == 0x30A7)
                return "tse";
            if (ch1 == 0x30C4 && ch2 == 0x30A9)
                return "tso";

            // フ followed by a small vowel or small yu. A plain フ falls through to the table's
            // "fu".
            if (ch1 == 0x30D5 && ch2 == 0x30A1)
                return "fa";
            if (ch1 == 0x30D5 && ch2 == 0x30A3)
                return "fi";
            if (ch1 == 0x30D5 && ch2 == 0x30A7)
                return "fe";
            if (ch1 == 0x30D5 && ch2 == 0x30A9)
                return "fo";
            if (ch1 == 0x30D5 && ch2 == 0x30E5)
                return "fyu";
            
            // Zero marks "no match". The caller reads it as the signal to try KatakanaToRomaji,
            // which sets chIncr again.
            chIncr = 0;
            return string.Empty;            
        }

        /// <summary>
        /// Maps one character from the CJK symbols and punctuation block to ASCII. It always
        /// consumes exactly one character, and ch2 is not read. Characters with no case return an
        /// empty string, which drops them from the output silently, unlike unknown kana, which are
        /// logged.
        /// </summary>
        public static string PunctuationToRomaji(int ch1, int ch2, out int chIncr)
        {
            chIncr = 1;
            switch (ch1)
            {
                // The ideographic (fullwidth) space becomes an ordinary space.
                case 0x3000:
                    return " ";

                case 0x3001:
                    return ",";

                case 0x3002:
                    return ".";

                // Single angle brackets (0x3008/0x3009) and double angle brackets (0x300A/0x300B)
                // both become plain < and >.
                case 0x3008:
                    return "<";

                case 0x3009:
                    return ">";

                case 0x300A:
                    return "<";

                case 0x300B:
                    return ">";

                // The wave dash becomes a tilde.
                case 0x301c:
                    return "~";

                // Both double-prime quotation marks become an ASCII double quote.
                case 0x301d:
                    return "\"";

                case 0x301e:
                    return "\"";

                // Unmapped punctuation still returns chIncr 1, so the loop moves past it.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when the whole word can be split into syllables from asRomajiSyll. The
        /// split goes left to right and takes the first listed syllable that is a prefix of the
        /// remaining text, with no backtracking. Example: "kanji" takes "ka", then "n" (none of
        /// "na" to "nyo" match "nji"), then "ji", leaving nothing, so the result is true. A null or
        /// empty word returns false.
        /// </summary>
        public static bool IsRomajiWord(string sWord)
        {
            if (sWord == null || sWord.Length == 0)
                return false;

            // The comparison runs on whatever form BinarySearcher.MakeCompareWord produces, so the
            // syllable table must match that form and not the raw input.
            sWord = BinarySearcher.MakeCompareWord(sWord);
            while (sWord.Length > 0)
            {
                bool bMatch = false;
                // Array order decides which syllable wins when several could match, which is why
                // the multi-letter n-row entries sit before the lone "n".
                foreach (string sSyl in asRomajiSyll)
                {
                    if (sWord.StartsWith(sSyl))
                    {
                        // Removes the matched syllable and starts the scan over on the rest of the
                        // word.
                        sWord = sWord.Substring(sSyl.Length);
                        bMatch = true;
                        break;
                    }
                }
                // If no syllable matches the current front of the word, the whole word is
                // rejected, even if a different earlier split could have succeeded.
                if (!bMatch)
                    return false;
            }
            // Reached only when every character has been consumed by some syllable.
            return true;
        }
    }
}
