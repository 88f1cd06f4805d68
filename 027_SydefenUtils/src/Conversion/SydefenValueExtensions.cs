using System;

namespace Sydefen.Utils.Conversion
{
    /// <summary>
    /// The checks and conversions of SydefenValueChecker and SydefenValueConverter called on the
    /// value itself (value.IsNumeric(), value.ConvertToInt32()).
    /// </summary>
    public static class SydefenValueExtensions
    {
        /// <summary>
        /// True for an integer or floating point value, also as a data point value.
        /// </summary>
        public static bool IsNumeric(this object value)
        {
            return SydefenValueChecker.IsNumeric(value);
        }

        /// <summary>
        /// The value as Int32, also from a data point value; null if it cannot be converted.
        /// </summary>
        public static Int32? ConvertToInt32(this object value)
        {
            return SydefenValueConverter.ConvertToInt32(value);
        }

        /// <summary>
        /// True for a boolean value, also as a data point value.
        /// </summary>
        public static bool IsBoolean(this object value)
        {
            return SydefenValueChecker.IsBoolean(value);
        }

        /// <summary>
        /// The value as bool, also from a data point value.
        /// </summary>
        public static bool ConvertToBooleanDotNetType(this object value)
        {
            return SydefenValueConverter.ConvertToBooleanDotNetType(value);
        }

        public static bool IsInteger(this object value)
        {
            return SydefenValueChecker.IsInteger(value);
        }

        public static bool IsUnsignedInteger(this object value)
        {
            return SydefenValueChecker.IsUnsignedInteger(value);
        }

        public static bool IsFloat(this object value)
        {
            return SydefenValueChecker.IsFloat(value);
        }

        public static bool IsString(this object value)
        {
            return SydefenValueChecker.IsString(value);
        }

        public static byte? ConvertToByteDotNetType(this object value)
        {
            return SydefenValueConverter.ConvertToByteDotNetType(value);
        }

        public static object ConvertToNumericDotNetType(this object value)
        {
            return SydefenValueConverter.ConvertToNumericDotNetType(value);
        }

        public static string ConvertToStringDotNetType(this object value)
        {
            return SydefenValueConverter.ConvertToStringDotNetType(value);
        }

        public static double ConvertToDoubleDotNetType(this object value)
        {
            return SydefenValueConverter.ConvertToDoubleDotNetType(value);
        }
    }
}
