using System;
using System.Text;

namespace Sydefen.Utils.Formatting
{
    public class FormatTransformator
    {
        //  constants
        public const string DOTNET_PLACEHOLDER_STRING = "###############.###############";

        private const char SHARP_PLACEHOLDER = '#';
        private const string SYDEFEN_PLACEHOLDER = "{0}";

        /// <summary>
        /// replaces placeholders of a format string by .NET number formats
        /// </summary>
        /// <param name="sFormat">format string</param>
        /// <returns>normalized format string</returns>
        public static string Substitute(string sFormat)
        {
            // let's assume that placeholders don't start or end with a blank or any character not reserved for placeholders, last placeholder should not end with a placeholder character

            string sTmpFormat = sFormat;
            // On a parse exception the raw input is appended after whatever was already built, so
            // the result can hold the converted prefix followed by the whole original string.
            StringBuilder sbFormat = new StringBuilder();

            try
            {
                // A null or empty format returns an empty string, not null.
                if (sTmpFormat != null && sTmpFormat.Length > 0)
                {
                    int nIndex = 0;
                    bool bEnd = false;

                    // iterate over all chars
                    while (!bEnd)
                    {
                        // Quoted text is copied with its quotes so the .NET formatter prints it
                        // literally instead of reading '#' or '0' inside it as digits.
                        if (sTmpFormat[nIndex] == '\'' || sTmpFormat[nIndex] == '"')         // comment
                        {
                            string sComment = null;
                            nIndex = SkipComment(nIndex, sTmpFormat, out sComment);
                            sbFormat.Append(sComment);
                        }
                        else if (sTmpFormat[nIndex] == '{')                         // placeholder
                        {
                            // Either skip function returns an index past the current one, so the
                            // loop always advances on '{'.
                            int nSkipBrackets = SkipPlaceholder(nIndex, true, sTmpFormat);

                            // Always true here, because SkipColonPlaceholder moves at least one
                            // character.
                            if (nSkipBrackets > nIndex)
                            {
                                sbFormat.Append(DOTNET_PLACEHOLDER_STRING);
                                // A '{' without "{0}" somewhere after it moves only one character,
                                // yet the whole placeholder string is still appended.
                                nIndex = nSkipBrackets;
                            }
                        }
                        else if (sTmpFormat[nIndex] == SHARP_PLACEHOLDER)             // placeholder
                        {
                            // SkipSharpPlaceholder returns the start index unchanged when the next
                            // character belongs to a number format, which sends control to the
                            // number parser below.
                            int nSkipSharps = SkipPlaceholder(nIndex, false, sTmpFormat);

                            // A lone '#' becomes the full placeholder: "Temp # C" turns into "Temp
                            // ###############.############### C".
                            if (nSkipSharps > nIndex)           // dotnet placeholder
                            {
                                sbFormat.Append(DOTNET_PLACEHOLDER_STRING);
                                nIndex = nSkipSharps;
                            }
                            else                                // real number format
                            {
                                string sNumberFormat = null;
                                // "#,##" is copied as "#.##", because ',' and ':' are written as
                                // '.'.
                                nIndex = ParseAndSkipNumberFormat(nIndex, sTmpFormat, out sNumberFormat);
                                sbFormat.Append(sNumberFormat);
                            }
                        }
                        else if (sTmpFormat[nIndex] == '0')                         // placeholder
                        {
                            // A leading '0' always starts a number format, even when it stands
                            // alone: "0" stays "0".
                            string sNumberFormat = null;
                            nIndex = ParseAndSkipNumberFormat(nIndex, sTmpFormat, out sNumberFormat);
                            sbFormat.Append(sNumberFormat);
                        }
                        else
                        {
                            sbFormat.Append(sTmpFormat[nIndex]);
                            nIndex++;
                        }

                        // Every branch advances nIndex, so the loop ends once the whole string has
                        // been read.
                        if (nIndex >= sTmpFormat.Length)
                        {
                            bEnd = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error("Error parsing format string: '" + sFormat + "'" + exc.ToString());
                sbFormat.Append(sFormat);
            }

            return sbFormat.ToString();
        }

        /// <summary>
        /// returns comment
        /// </summary>
        /// <param name="nStartIndex">index of the opening quote</param>
        /// <param name="sFormat">format string</param>
        /// <param name="sComment">quoted text including the quotes</param>
        /// <returns>new index</returns>
        private static int SkipComment(int nStartIndex, string sFormat, out string sComment)
        {
            // An opening quote with no closing quote is returned on its own, and the rest of the
            // string is parsed normally.
            StringBuilder sbComment = new StringBuilder();

            // first quote
            sbComment.Append(sFormat[nStartIndex]);

            // nPos is the first character after the opening quote; it moves to the character after
            // the closing one only when a closing quote exists.
            int nPos = nStartIndex + 1;

            if (nPos < sFormat.Length)
            {
                // all chars till next quote
                int nNextFormatQuote = sFormat.IndexOf(sFormat[nStartIndex], nPos);

                if (nNextFormatQuote != -1)
                {
                    // end - quote already included
                    sbComment.Append(sFormat.Substring(nPos, nNextFormatQuote - nPos + 1));

                    // move
                    nPos += nNextFormatQuote - nPos + 1;
                }
            }

            sComment = sbComment.ToString();

            // return new index
            return nPos;
        }

        /// <summary>
        /// skips a placeholder starting with '{' or '#'
        /// </summary>
        /// <param name="nStartIndex">index of the placeholder</param>
        /// <param name="bColon">true for a '{' placeholder</param>
        /// <param name="sTmpFormat">format string</param>
        /// <returns>new index</returns>
        private static int SkipPlaceholder(int nStartIndex, bool bColon, string sTmpFormat)
        {
            int nNewIndex = 0;

            if (bColon)
            {
                nNewIndex = SkipColonPlaceholder(nStartIndex, sTmpFormat);
            }
            else
            {
                nNewIndex = SkipSharpPlaceholder(nStartIndex, sTmpFormat);
            }

            return nNewIndex;
        }

        /// <summary>
        /// skips a '{' placeholder
        /// </summary>
        /// <param name="nStartIndex">index of the placeholder</param>
        /// <param name="sFormat">format string</param>
        /// <returns>new index</returns>
        private static int SkipColonPlaceholder(int nStartIndex, string sFormat)
        {
            int nNewIndex = nStartIndex;

            // This searches from the '{' to the end of the string, not only at this index, so with
            // "{x} {0}" the first '{' also skips three characters.
            if (sFormat.IndexOf(SYDEFEN_PLACEHOLDER, nStartIndex) != -1)
            {
                // skip colon
                nNewIndex += 3;
            }
            else
            {
                // skip colon
                nNewIndex++;
            }

            return nNewIndex;
        }

        /// <summary>
        /// skips a '#' placeholder unless it starts a number format
        /// </summary>
        /// <param name="nStartIndex">index of the placeholder</param>
        /// <param name="sFormat">format string</param>
        /// <returns>new index</returns>
        private static int SkipSharpPlaceholder(int nStartIndex, string sFormat)
        {
            int nNewIndex = nStartIndex;

            // A '#' that is last in the string is always treated as a placeholder.
            if (nNewIndex + 1 < sFormat.Length)
            {
                // if there is any char after '#' or '{' example "{0}" and it's not a numberformatchar than skip
                if (!IsNumberFormatChar(sFormat[nNewIndex + 1]))
                {
                    // skip #
                    nNewIndex++;
                }
            }
            else
            {
                // skip #
                nNewIndex++;
            }

            // if it is the last character it can only be a placeholder
            return nNewIndex;
        }

        /// <summary>
        /// jump over number format
        /// </summary>
        /// <param name="nStartIndex">index of the number format</param>
        /// <param name="sFormat">format string</param>
        /// <param name="sNumber">parsed number format</param>
        /// <returns>new index</returns>
        private static int ParseAndSkipNumberFormat(int nStartIndex, string sFormat, out string sNumber)
        {
            StringBuilder sbNumber = new StringBuilder();

            // first #
            sbNumber.Append(sFormat[nStartIndex]);

            // one char after #
            int nIndex = nStartIndex + 1;

            // iterate through all characters
            for (; nIndex < sFormat.Length; nIndex++)
            {
                // The scan stops at the first character outside "#.,0:", and that index is
                // returned so parsing continues there.
                if (!IsNumberFormatChar(sFormat[nIndex]))
                {
                    // end
                    break;
                }

                // replace ':' and ',' by '.'
                if (sFormat[nIndex] == ':')
                {
                    sbNumber.Append('.');
                }
                else if (sFormat[nIndex] == ',')
                {
                    sbNumber.Append('.');
                }
                else
                {
                    sbNumber.Append(sFormat[nIndex]);
                }
            }

            sNumber = sbNumber.ToString();

            return nIndex;
        }


        /// <summary>
        /// determine is char is valid both as placeholder and part of a number format
        /// </summary>
        /// <param name="c"></param>
        /// <returns>bool</returns>
        private static bool IsNumberFormatChar(char c)
        {
            // Digits other than '0' are not part of a number format, so "#5" counts as a
            // placeholder followed by the text "5".
            return c == '#' || c == '.' || c == ',' || c == '0' || c == ':';
        }
    }
}
