/*
 * Rewrites a format string by replacing every lone '#' with "##########.##########", while text
 * from a quote mark to the next one of the same kind is copied unchanged. GetPlaceholders finds
 * the lone '#' positions, and two helpers list every double and single quote position.
 * BuildNewFormatString walks these three ascending lists, copies text up to whichever entry comes
 * first and prunes entries it has passed. The output is built in the per-thread sb, which
 * AddPartToString appends to.
 */
using System;
using System.Collections;
using System.Text;

namespace Sydefen.Utils.Formatting
{
    public class FormatTransfoming
    {
        /// <summary>
        /// Held per thread and replaced at the start of every call to BuildNewFormatString.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder sb;

        /// <summary>
        /// Returns its input as is.
        /// </summary>
        public static string TransformFormatAccordingToDPT(string formatString, Type TypeOfObject)
        {
            string sResult = formatString;
            return sResult;
        }

        /// <summary>
        /// returns the indices of all single '#' characters
        /// </summary>
        private static ArrayList GetPlaceholders(string formatString)
        {
            ArrayList alPlaceholders = new ArrayList();

            // Strings shorter than two chars yield no placeholders, so a lone "#" comes back
            // unchanged; a null string throws here.
            if (formatString.Length > 1)
            {
                for (int nIndex = 0; nIndex <= formatString.Length - 1; nIndex++)
                {
                    // Side effect: each examined character is written to the console.
                    Console.WriteLine("CurChar: " + formatString[nIndex].ToString());

                    if (formatString[nIndex] != '#')
                    {
                        continue;
                    }

                    // A '#' counts only when no neighbour is '0', ',' or '#', so "#,##0" yields
                    // nothing. '.' is not excluded, so "#.#" yields indices 0 and 2.
                    if (nIndex > 0 && nIndex < formatString.Length - 1)
                    {
                        char cBefore = formatString[nIndex - 1];
                        char cAfter = formatString[nIndex + 1];
                        if (cBefore != '0' && cBefore != ',' && cBefore != '#' && cAfter != '0' && cAfter != ',' && cAfter != '#')
                        {
                            alPlaceholders.Add(nIndex);
                        }
                    }
                    else if (nIndex == 0)
                    {
                        char cAfter = formatString[nIndex + 1];
                        if (cAfter != '0' && cAfter != ',' && cAfter != '#')
                        {
                            alPlaceholders.Add(nIndex);
                        }
                    }
                    else if (nIndex == formatString.Length - 1)
                    {
                        char cBefore = formatString[nIndex - 1];
                        if (cBefore != '0' && cBefore != ',' && cBefore != '#')
                        {
                            alPlaceholders.Add(nIndex);
                        }
                    }
                }
            }

            return alPlaceholders;
        }

        /// <summary>
        /// Example: "#.#" becomes "##########.##########.##########.##########", and "'#' #"
        /// becomes "'#' ##########.##########" because the quoted span is copied first.
        /// </summary>
        public static string BuildNewFormatString(string formatString)
        {
            ArrayList alPlaceholders = GetPlaceholders(formatString);
            ArrayList alDoubleQuotes = GetAllIndicesOfDoubleHighComma(formatString);
            ArrayList alSingleQuotes = GetAllIndicesOfHighComma(formatString);
            int nStart = 0;
            // A fresh builder per call discards output left by an earlier call on this thread.
            sb = new StringBuilder();

            // Only index 0 is ever examined: the quote branches reset nIndex to -1 and the
            // placeholder branch steps it back. Each pass therefore compares the earliest
            // remaining entry of each list.
            for (int nIndex = 0; nIndex < alPlaceholders.Count; nIndex++)
            {
                int nPlaceholder = (int)alPlaceholders[nIndex];
                // Reads the quote lists with the placeholder index; a missing entry counts as no
                // quote.
                int nDoubleQuote = nIndex < alDoubleQuotes.Count ? (int)alDoubleQuotes[nIndex] : int.MaxValue;
                int nSingleQuote = nIndex < alSingleQuotes.Count ? (int)alSingleQuotes[nIndex] : int.MaxValue;

                // The two quote values are equal only when both lists are empty, and then the
                // placeholder branch is taken.
                if (nDoubleQuote < nPlaceholder && nDoubleQuote < nSingleQuote)
                {
                    // text in double quotes comes first
                    int nNextPos = nDoubleQuote;
                    // The closing quote is the next entry of the same kind. With none, nNextPos
                    // stays on the opening quote, so only text through that quote is copied and a
                    // later '#' is still replaced.
                    if (nIndex + 1 < alDoubleQuotes.Count)
                    {
                        nNextPos = (int)alDoubleQuotes[nIndex + 1];
                    }
                    nNextPos++;

                    // Substring's second argument is a length: the text taken runs from nStart up
                    // to nNextPos.
                    AddPartToString(formatString.Substring(nStart, nNextPos - nStart));
                    // Pruning every list below nNextPos drops placeholders and quotes of the other
                    // kind inside the copied span, such as a '#' or '"' between single quotes.
                    alPlaceholders = removeObsoleteEntriesFromALs(alPlaceholders, nNextPos);
                    alDoubleQuotes = removeObsoleteEntriesFromALs(alDoubleQuotes, nNextPos);
                    alSingleQuotes = removeObsoleteEntriesFromALs(alSingleQuotes, nNextPos);
                    nStart = nNextPos;
                    nIndex = -1;
                }
                else if (nSingleQuote < nPlaceholder && nSingleQuote < nDoubleQuote)
                {
                    // text in single quotes comes first
                    int nNextPos = nSingleQuote;
                    if (nIndex + 1 < alSingleQuotes.Count)
                    {
                        nNextPos = (int)alSingleQuotes[nIndex + 1];
                    }
                    nNextPos++;

                    AddPartToString(formatString.Substring(nStart, nNextPos - nStart));
                    alPlaceholders = removeObsoleteEntriesFromALs(alPlaceholders, nNextPos);
                    alDoubleQuotes = removeObsoleteEntriesFromALs(alDoubleQuotes, nNextPos);
                    alSingleQuotes = removeObsoleteEntriesFromALs(alSingleQuotes, nNextPos);
                    nStart = nNextPos;
                    nIndex = -1;
                }
                else
                {
                    // placeholder comes first
                    AddPartToString(formatString.Substring(nStart, nPlaceholder - nStart));
                    // Each lone '#' becomes ten digit placeholders, a point and ten more.
                    AddPartToString("##########.##########");
                    nStart = nPlaceholder + 1;
                    // Removing the entry moves the next placeholder to this index, so the index is
                    // stepped back to read it next.
                    alPlaceholders.RemoveAt(nIndex);
                    nIndex--;
                }
            }

            // Copies whatever follows the last placeholder or quoted span; for input without
            // placeholders this is the whole string.
            AddPartToString(formatString.Substring(nStart));
            return sb.ToString();
        }

        /// <summary>
        /// Removes all entries below nextPos in place and returns the same list; because the lists
        /// are ascending, only leading entries go.
        /// </summary>
        private static ArrayList removeObsoleteEntriesFromALs(ArrayList input, int nextPos)
        {
            for (int nIndex = 0; nIndex < input.Count; nIndex++)
            {
                if ((int)input[nIndex] < nextPos)
                {
                    input.RemoveAt(nIndex);
                    // Resetting to -1 before the increment restarts the scan at index 0.
                    nIndex = -1;
                }
            }

            return input;
        }

        /// <summary>
        /// Appends to the thread's sb, so BuildNewFormatString must have created it earlier on the
        /// same thread.
        /// </summary>
        private static string AddPartToString(string input)
        {
            sb.Append(input);
            return "=";
        }

        /// <summary>
        /// Positions of every '"' in ascending order, with no escape handling.
        /// </summary>
        private static ArrayList GetAllIndicesOfDoubleHighComma(string input)
        {
            ArrayList alIndices = new ArrayList();
            for (int nIndex = 0; nIndex < input.Length; nIndex++)
            {
                if (input[nIndex] == '"')
                {
                    alIndices.Add(nIndex);
                }
            }
            return alIndices;
        }

        private static ArrayList GetAllIndicesOfHighComma(string input)
        {
            ArrayList alIndices = new ArrayList();
            for (int nIndex = 0; nIndex < input.Length; nIndex++)
            {
                if (input[nIndex] == '\'')
                {
                    alIndices.Add(nIndex);
                }
            }
            return alIndices;
        }
    }
}
