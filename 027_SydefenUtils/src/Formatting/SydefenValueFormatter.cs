/*
 * Turns a value into display text. A null value returns the format string itself. A format string
 * that is non-empty after substitution goes to the factor-aware formatter. Otherwise, numeric
 * values are multiplied by the factor and anything else uses its own ToString. Any exception is
 * traced and leaves the result null.
 */
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using System;
using System.Globalization;

namespace Sydefen.Utils.Formatting
{
    public class SydefenValueFormatter
    {
        /// <summary>
        /// GetFormattedValue without a factor (1), as the push notification sender calls it.
        /// </summary>
        public static string GetFormattedValue(object Value, string FormatString)
        {
            // A factor of 1.0 leaves numeric values unscaled, and no culture is passed.
            return GetFormattedValue(Value, FormatString, 1.0);
        }

        public static string GetFormattedValue(object Value, string FormatString, double Factor, CultureInfo ci = null)
        {
            string res = null;
            try
            {
                if (Value != null)
                {
                    // Substitution runs before the length check, so a format string that
                    // substitutes to empty takes the plain-conversion path.
                    FormatString = FormatTransformator.Substitute(FormatString);
                    if (FormatString.Length > 0)
                    {
                        res = DatatypeFormatter.FormatWithFactor(Value, Factor, FormatString, ci);
                    }
                    else
                    {
                        object oValue = SydefenValueConverter.ConvertToNumericDotNetType(Value);
                        if (oValue != null)
                        {
                            // For example, a value that converts to 2.5 with factor 10 gives the
                            // current-culture text of 25. The ci argument is not used on this
                            // path.
                            res = (Factor * Convert.ToDouble(oValue, CultureInfo.InvariantCulture)).ToString();
                        }
                        else
                        {
                            res = Value.ToString();
                        }
                    }
                }
                else
                {
                    res = FormatString;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return res;
        }
    }
}
