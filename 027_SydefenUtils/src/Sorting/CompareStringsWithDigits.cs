/*
 * Non-generic comparer that orders strings so embedded numbers compare by value, putting "item9"
 * before "item10". Compare lowercases string pairs, while other objects are compared by ToString
 * without lowercasing. It then passes them to CompareTwoStrings, which uses Split to cut strings
 * of different lengths into alternating text and digit runs. Every exception is logged through
 * SimpleTrace and turns into a result of 0.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.Utils.Sorting
{
    public class CompareStringsWithDigits : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            int retValue = 0;
            string s1 = string.Empty;
            string s2 = string.Empty;

            try
            {
                if (x is string && y is string)
                {
                    s1 = ((string)x).ToLower();
                    s2 = ((string)y).ToLower();
                }
                else
                {
                    s1 = x.ToString();
                    s2 = y.ToString();
                }

                retValue = CompareTwoStrings(s1, s2);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// Strings of equal length skip splitting and are compared whole with the culture-sensitive
        /// CompareTo. For "item10" against "item9", the runs are [item,10] and [item,9]. The text
        /// runs are equal, then 10 − 9 = 1, so "item9" sorts first.
        /// </summary>
        int CompareTwoStrings(string s1, string s2)
        {
            int retValue = 0;
            try
            {
                if (s1.Length == s2.Length)
                {
                    retValue = s1.CompareTo(s2);
                }
                else
                {
                    ArrayList Arr1 = Split(s1);
                    ArrayList Arr2 = Split(s2);
                    int minLen = Math.Min(Arr1.Count, Arr2.Count);
                    retValue = 0;

                    for (int j = 0; j < minLen; j++)
                    {
                        // Two digit runs are compared by subtracting their parsed values. A text
                        // run sorts after a digit run, and two text runs compare as strings. A
                        // digit run too long for Int32 makes Convert.ToInt32 throw, and the catch
                        // then returns 0.
                        if (Char.IsDigit(Arr1[j].ToString()[0]) && Char.IsDigit(Arr2[j].ToString()[0]))
                            retValue = Convert.ToInt32(Arr1[j]) - Convert.ToInt32(Arr2[j]);
                        else if (!Char.IsDigit(Arr1[j].ToString()[0]) && Char.IsDigit(Arr2[j].ToString()[0]))
                            retValue = 1;
                        else if (Char.IsDigit(Arr1[j].ToString()[0]) && !Char.IsDigit(Arr2[j].ToString()[0]))
                            retValue = -1;
                        else
                            retValue = Arr1[j].ToString().CompareTo(Arr2[j].ToString());

                        if (retValue != 0)
                            break;

                    }
                    // If every shared run is equal, the string with fewer runs comes first. When
                    // the run counts are also equal, the result is 1.
                    if (retValue == 0)
                    {
                        if (Arr1.Count < Arr2.Count)
                            retValue = -1;
                        else
                            retValue = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// Cuts s into maximal runs that alternate between non-digits and digits, so "ab12c" gives
        /// ["ab","12","c"]. No run is ever empty, which keeps the [0] index in CompareTwoStrings
        /// valid, and an empty s gives an empty list.
        /// </summary>
        ArrayList Split(string s)
        {
            ArrayList Arr = new ArrayList();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            int i = 0;

            while (i < s.Length)
            {
                sb.Remove(0, sb.Length);
                while (!Char.IsDigit(s[i]))
                {
                    sb.Append(s[i]);
                    i++;
                    // Each inner loop stops at the end of s, so s[i] is never read past the last
                    // character.
                    if (i >= s.Length)
                        break;
                }
                if (sb.Length > 0)
                    Arr.Add(sb.ToString());

                if (i < s.Length)
                {
                    sb.Remove(0, sb.Length);
                    while (Char.IsDigit(s[i]))
                    {
                        sb.Append(s[i]);
                        i++;
                        if (i >= s.Length)
                            break;
                    }
                    if (sb.Length > 0)
                        Arr.Add(sb.ToString());
                }
            }


            return Arr;
        }
    }
}
