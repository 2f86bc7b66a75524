using System;
using System.Text;

namespace calrivel.jbdict.factory.providers.other
{
    /// <summary>
    /// Summary description for AlphabetUtils.
    /// </summary>
    class AlphabetUtils
    {
        /// <summary>
        /// Gets the visual alpha rules string.
        /// </summary>
        /// <param name="sAlphaRules">The s alpha rules.</param>
        /// <returns></returns>
        internal static string GetVisualAlphaRules(string sAlphaRules)
        {
            // Converts internal rule text to readable form. "gt", "ge", "lt", "le" and "eq" become
            // operators, '^' becomes '&', and numbers become the character with that code.
            // Example: "ge 97" gives ">= a". Null or empty input gives an empty string.
            if (sAlphaRules == null || sAlphaRules.Length == 0)
                return String.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sAlphaRules.Length; i++)
            {
                // Letters are compared upper-cased, so "gt" and "GT" both match, but characters
                // copied unchanged keep their original case.
                char c = Char.ToUpper(sAlphaRules[i]);
                int j = i + 1;
                char nextChar = j < sAlphaRules.Length ? Char.ToUpper(sAlphaRules[j]) : '\0';
                // check for the greater then or equal to >=
                if (c == 'G' && nextChar == 'T')
                {
                    sb.Append('>');
                    // Skips the second letter of the pair; the loop increment then moves past it.
                    i++;
                    continue;
                }
                if (c == 'G' && nextChar == 'E')
                {
                    sb.Append(">=");
                    i++;
                    continue;
                }
                // check for the greater then, less then or equal to <=
                if (c == 'L' && nextChar == 'T')
                {
                    sb.Append('<');
                    i++;
                    continue;
                }
                if (c == 'L' && nextChar == 'E')
                {
                    sb.Append("<=");
                    i++;
                    continue;
                }
                if (c == 'E' && nextChar == 'Q')
                {
                    sb.Append('=');
                    i++;
                    continue;
                }
                // Both separators come out as '&'. '|' is not matched here, so it falls through
                // and is copied as is.
                if (c == '^' || c == '&')
                {
                    sb.Append('&');
                    continue;
                }

                // check for char like this 0xNN
                if (c == '0' && nextChar == 'X' && i + 2 < sAlphaRules.Length)
                {
                    // A "0x" prefix needs at least one more character after it. The digits that
                    // follow are read as hexadecimal, so "0x41" gives code 65.
                    i += 2; // jump above 'x'

                    StringBuilder sbHex = new StringBuilder();
                    // accept hex char 0xad
                    c = Char.ToUpper(sAlphaRules[i]);
                    while ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
                    {
                        sbHex.Append(c);
                        i++;
                        c = i < sAlphaRules.Length ? Char.ToUpper(sAlphaRules[i]) : '\0';
                    }
                    i--; // back to the last digit so it will increment again after we return

                    int iCharNn = int.Parse(sbHex.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                    sb.Append((char)iCharNn);
                    continue;
                }

                // check for char like this NN
                if (c >= '0' && c <= '9')
                {
                    // A lone "0" not followed by "x" also ends up here and gives character code 0.
                    StringBuilder sbDec = new StringBuilder();
                    // accept dec char 45
                    c = Char.ToUpper(sAlphaRules[i]);
                    // Digits run until the first non-digit, so "9798" is read as one code, not
                    // two.
                    while (c >= '0' && c <= '9')
                    {
                        sbDec.Append(c);
                        i++;
                        c = i < sAlphaRules.Length ? Char.ToUpper(sAlphaRules[i]) : '\0';
                    }
                    i--; // back to the last digit so it will increment again after we return

                    // The cast keeps only the low 16 bits of the parsed value.
                    int iCharNn = int.Parse(sbDec.ToString());
                    sb.Append((char)iCharNn);
                    continue;
                }

                // Anything else, including spaces, is copied with its original case.
                sb.Append(sAlphaRules[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the system alpha rules string.
        /// </summary>
        /// <param name="sAlphaRules">The s alpha rules.</param>
        /// <returns></returns>
        internal static string GetSystemAlphaRules(string sAlphaRules)
        {
            // Reverse of GetVisualAlphaRules. Operators become "gt", "ge", "lt", "le" or "eq", '&'
            // and '^' become " ^ ", '*' stays, and every other character is written as its decimal code.
            // Example: ">= a" gives "ge 97".
            if (sAlphaRules == null || sAlphaRules.Length == 0)
                return String.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sAlphaRules.Length; i++)
            {
                // Whitespace is dropped, so the spacing in the output comes only from the tokens
                // appended below.
                char c = Char.ToUpper(sAlphaRules[i]);
                // skip any spaces
                if (Char.IsWhiteSpace(c))
                    continue;

                int j = i + 1;
                char nextChar = j < sAlphaRules.Length ? Char.ToUpper(sAlphaRules[j]) : '\0';
                // check for the greater then or equal to >=
                if ((c == '>' && nextChar == '=') || (c == 'G' && nextChar == 'E'))
                {
                    // The two-character forms must be tested before the lone '>' below. Otherwise
                    // ">=" would become "gt " followed by the code of '='.
                    sb.Append("ge ");
                    i++;
                    continue;
                }
                if (c == '>')
                {
                    sb.Append("gt ");
                    continue;
                }
                if (c == 'G' && nextChar == 'T')
                {
                    sb.Append("gt ");
                    i++;
                    continue;
                }
                // check for the greater then, less then or equal to <=
                if ((c == '<' && nextChar == '=') || (c == 'L' && nextChar == 'E'))
                {
                    // Tested before the lone '<' for the same reason as ">=" above.
                    sb.Append("le ");
                    i++;
                    continue;
                }
                if (c == '<')
                {
                    sb.Append("lt ");
                    continue;
                }
                if (c == 'L' && nextChar == 'T')
                {
                    sb.Append("lt ");
                    i++;
                    continue;
                }
                if (c == '=')
                {
                    sb.Append("eq ");
                    continue;
                }
                if (c == '&' || c == '^')
                {
                    sb.Append(" ^ ");
                    continue;
                }
                if (c == '|')
                {
                    sb.Append(" | ");
                    continue;
                }
                if (c == '*')
                {
                    sb.Append('*');
                    continue;
                }

                // Uses the original character, not the upper-cased one, so 'a' gives 97 and 'A'
                // gives 65.
                int iChar = sAlphaRules[i];
                sb.Append(iChar);
            }
            // Trim removes the trailing space of a final operator token and the leading space of
            // an initial " ^ " or " | ".
            return sb.ToString().Trim();
        }
    }
}
