/*
 * Evaluates a text condition against a value string, either a comparison such as "<=10" or
 * "!=2.5", or an inclusive range such as "1:10". Match pads the expression with spaces, tries the
 * comparison pattern first and then the range pattern. It throws only when neither pattern
 * recognizes the expression. The two sides are compared as Int32 when the pattern picks an integer
 * form and the value parses as an integer; otherwise both are compared as doubles. Numbers are
 * parsed with the invariant culture, so the decimal separator is a dot.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOConditionRegEx : IMultiIOCondition
    {
        /// <summary>
        /// The pattern is used with IgnorePatternWhitespace, so its literal spaces are ignored and
        /// every \s+ has to be written out. The integer branch needs whitespace after the number,
        /// which sends " &lt;5.5 " to the double branch. ExplicitCapture keeps only the named
        /// groups.
        /// </summary>
        private const String regexpatt_condition = @"(?<CONDITION_INT> (?<OPERATOR> (<=) | (>=)  | (!=) | (==) | (<) | (>))\s*(?<NUMBER> -{0,1}\d+))\s+ |
                              (?<CONDITION_DOUBLE> (?<OPERATOR> (<) | (>)  | (!=) | (==) | (<=) | (>=))\s*(?<NUMBER> -{0,1}\d+\.\d+))";

        /// <summary>
        /// RANGE_INT needs integer bounds followed by whitespace; any fractional part on either
        /// bound, as in "1:2.5" or "1.5:3", selects a RANGE_DOUBLE branch.
        /// </summary>
        private const String regexpatt_range = @"(?<RANGE_INT> (?<FROM> -{0,1}\d+):(?<TO> -{0,1}\d+))\s+ |
                              (?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+):(?<TO> -{0,1}\d+\.\d+)) |
                              (?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+\.\d+):(?<TO> -{0,1}\d+))\s+ |
                              (?<RANGE_DOUBLE> (?<FROM> -{0,1}\d+\.\d+):(?<TO> -{0,1}\d+\.\d+))";


        private String RegExprRange = regexpatt_range;
        private String RegExprCondition = regexpatt_condition;
        private CultureInfo _NeutralCulture = new CultureInfo(String.Empty);
        /// <summary>
        /// Reset to true by each Match call and cleared as soon as either pattern matches, so Match
        /// can tell an unrecognized expression from a recognized one that evaluated to false.
        /// </summary>
        private bool _bNoMatchAtAll = true;

        public MultiIOConditionRegEx()
        {
        }
        public bool Match(string ConditionExpression, IMultiIOFilter Filter)
        {
            return Match(ConditionExpression, Filter.GetValue());
        }

        public bool Match(string ConditionExpression, string sValue)
        {
            bool bMatch = false;

            if ((ConditionExpression == null) || (sValue == null))
            {
                throw new ArgumentNullException();
            }

            if (ConditionExpression.Equals(String.Empty))
            {
                throw new MultiIOConditionException(MultiIOConditionException.MultiIOConditionExceptionType.ConditionExpressionNotValid);
            }
            String sExpression = String.Copy(ConditionExpression);

            // Example: "<=10" becomes " <=10 ", giving the integer branch the whitespace it needs
            // after 10.
            sExpression = " " + sExpression + " ";//we need white spaces in the regex matching conditions

            _bNoMatchAtAll = true;
            bMatch = ParseCondition(sExpression, sValue);
            // A recognized comparison that evaluates to false also falls through to the range
            // attempt; no exception follows then, because the flag was already cleared.
            if (bMatch == false)//try the range
            {
                bMatch = ParseRange(sExpression, sValue);
                if ((bMatch == false) && _bNoMatchAtAll)
                {
                    //das war weder ein Range noch eine Condition
                    throw new MultiIOConditionException(MultiIOConditionException.MultiIOConditionExceptionType.ConditionExpressionNotValid, ConditionExpression);
                }
            }
            return bMatch;
        }

        /// <summary>
        /// Example: expression " &lt;=10 " with value "7" matches CONDITION_INT, both sides become
        /// Int32, CompareTo returns a negative number and "&lt;=" yields true. With value "7.5" the
        /// integer parse fails and 7.5 is compared with 10.0 as doubles.
        /// </summary>
        private bool ParseCondition(String Expression, String Value)
        {
            bool bMatch = false;

            Regex r = new Regex(RegExprCondition, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

            /// execute the regex pattern
            Match m = r.Match(Expression);

            /// we have a Match?
            if (m.Success == true)
            {
                _bNoMatchAtAll = false;

                Object dValue = null;
                Object dCommand = null;
                GroupCollection groups = m.Groups;

                Group group = groups["CONDITION_INT"];
                if ((group != null) && (group.Success == true))
                {
                    double d;
                    // NumberStyles.Integer rejects a decimal point, so this check decides whether
                    // the value can be compared as an integer.
                    if (double.TryParse(Value, System.Globalization.NumberStyles.Integer, _NeutralCulture.NumberFormat, out d) == true)
                    {
                        dCommand = Convert.ToInt32(groups["NUMBER"].Value, _NeutralCulture.NumberFormat);
                        dValue = Convert.ToInt32(Value, _NeutralCulture.NumberFormat);
                    }
                    else
                    {
                        dCommand = Convert.ToDouble(groups["NUMBER"].Value, _NeutralCulture.NumberFormat);
                        dValue = double.Parse(Value, System.Globalization.NumberStyles.Any, _NeutralCulture.NumberFormat);
                    }
                }
                else
                {
                    dCommand = Convert.ToDouble(groups["NUMBER"].Value, _NeutralCulture.NumberFormat);
                    dValue = double.Parse(Value, System.Globalization.NumberStyles.Any, _NeutralCulture.NumberFormat);
                }

                // On each path both objects get the same boxed type, as CompareTo requires; the
                // switch then maps the sign of the result through the operator.
                int nCompRes = ((IComparable)dValue).CompareTo(dCommand);

                switch (groups["OPERATOR"].Value)
                {
                    case "<=":
                        {
                            bMatch = (nCompRes <= 0) ? true : false;
                            break;
                        }
                    case ">=":
                        {
                            bMatch = (nCompRes >= 0) ? true : false;
                            break;
                        }
                    case "<":
                        {
                            bMatch = (nCompRes < 0) ? true : false;
                            break;
                        }
                    case ">":
                        {
                            bMatch = (nCompRes > 0) ? true : false;
                            break;
                        }
                    case "!=":
                        {
                            bMatch = (nCompRes != 0) ? true : false;
                            break;
                        }
                    case "==":
                        {
                            bMatch = (nCompRes == 0) ? true : false;
                            break;
                        }
                }
            }
            return bMatch;
        }
        /// <summary>
        /// Range bounds are inclusive on both ends: " 1:10 " accepts values 1 through 10, and a
        /// value of "10.5" is compared as a double and fails.
        /// </summary>
        private bool ParseRange(String Expression, String Value)
        {
            bool bMatch = false;

            Regex r = new Regex(RegExprRange, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

            /// execute the regex pattern
            Match m = r.Match(Expression);

            /// we have a Match?
            if (m.Success == true)
            {
                _bNoMatchAtAll = false;

                Object dFrom = null;
                Object dTo = null;
                Object dValue = null;
                GroupCollection groups = m.Groups;
                Group group = groups["RANGE_INT"];
                if ((group != null) && (group.Success == true))
                {
                    double d;
                    if (double.TryParse(Value, System.Globalization.NumberStyles.Integer, _NeutralCulture.NumberFormat, out d) == true)
                    {
                        dFrom = Convert.ToInt32(groups["FROM"].Value, _NeutralCulture.NumberFormat);
                        dTo = Convert.ToInt32(groups["TO"].Value, _NeutralCulture.NumberFormat);
                        dValue = Convert.ToInt32(Value, _NeutralCulture.NumberFormat);
                    }
                    else
                    {
                        dFrom = Convert.ToDouble(groups["FROM"].Value, _NeutralCulture.NumberFormat);
                        dTo = Convert.ToDouble(groups["TO"].Value, _NeutralCulture.NumberFormat);
                        dValue = double.Parse(Value, System.Globalization.NumberStyles.Any, _NeutralCulture.NumberFormat);
                    }
                }
                else
                {
                    dFrom = Convert.ToDouble(groups["FROM"].Value, _NeutralCulture.NumberFormat);
                    dTo = Convert.ToDouble(groups["TO"].Value, _NeutralCulture.NumberFormat);
                    dValue = double.Parse(Value, System.Globalization.NumberStyles.Any, _NeutralCulture.NumberFormat);
                }

                if ((((IComparable)dValue).CompareTo(dFrom) >= 0) &&
                    (((IComparable)dValue).CompareTo(dTo) <= 0))
                {
                    bMatch = true;
                }
            }
            return bMatch;

        }

    }
}
