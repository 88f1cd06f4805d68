/*
 * Classifies boxed values into integer, unsigned, signed, float, numeric, boolean, string and
 * data-point groups with "is" tests, and orders two numeric values. Compare uses the group tests
 * to choose between an exact BigInteger comparison, when both values are integers, and a double
 * comparison otherwise. Every test returns false for null, because "is" never matches null.
 */
using System;
using System.Numerics;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Utils.Conversion
{
    /// <summary>
    /// Value-level counterparts of the type tests. They use "is", so unlike SydefenTypeChecker they
    /// also match derived data-point classes.
    /// </summary>
    public class SydefenValueChecker
    {
        /// <summary>
        /// Compare casts the sign results of BigInteger.Compare and Double.CompareTo straight to
        /// this enum, so the members sit at -1, 0 and 1.
        /// </summary>
        public enum NumericRelationship
        {
            GreaterThan = 1,
            EqualTo = 0,
            LessThan = -1
        }

        /// <summary>
        /// Throws ArgumentException unless both values pass IsNumeric, value1 checked first. Two
        /// integers are widened through decimal to BigInteger, which is exact for all 64-bit
        /// values; for example, UInt64.MaxValue against Int64.MaxValue gives GreaterThan.
        /// </summary>
        public static NumericRelationship Compare(ValueType value1, ValueType value2)
        {
            if (!IsNumeric(value1))
                throw new ArgumentException("value1 is not a number.");

            if (!IsNumeric(value2))
                throw new ArgumentException("value2 is not a number.");

            if (IsInteger(value1) && IsInteger(value2))
            {
                BigInteger bigValue1 = value1 is BigInteger ? (BigInteger)value1 : new BigInteger(Convert.ToDecimal(value1));
                BigInteger bigValue2 = value2 is BigInteger ? (BigInteger)value2 : new BigInteger(Convert.ToDecimal(value2));
                return (NumericRelationship)BigInteger.Compare(bigValue1, bigValue2);
            }
            // Mixed or floating inputs are compared as doubles, which can lose precision. Int64
            // 9007199254740993 becomes 9007199254740992.0, so it compares EqualTo a double
            // 9007199254740992.
            double dblValue1 = 0, dblValue2 = 0;
            // Convert value1 to a Double.
            try
            {
                // If the conversion throws OverflowException, a message is written to the console
                // and the value stays 0, so the comparison goes on against zero instead of
                // failing.
                dblValue1 = value1 is BigInteger ? (double)(BigInteger)value1 : Convert.ToDouble(value1);
            }
            catch (OverflowException)
            {
                Console.WriteLine("value1 is outside the range of a Double.");
            }
            // Convert value2 to a Double.
            try
            {
                dblValue2 = value2 is BigInteger ? (double)(BigInteger)value2 : Convert.ToDouble(value2);
            }
            catch (OverflowException)
            {
                Console.WriteLine("value2 is outside the range of a Double.");
            }
            // Double.CompareTo treats NaN as equal to NaN and less than every number, so a NaN
            // input yields LessThan or EqualTo, never an exception.
            return ((NumericRelationship)dblValue1.CompareTo(dblValue2));
        }

        /// <summary>
        /// Decimal is absent here, so a decimal is numeric only through IsFloat and is compared as
        /// a double.
        /// </summary>
        public static bool IsInteger(object value)
        {
            return
                value is SByte ||
                value is Int32 ||
                value is Int16 ||
                value is Int64 ||
                value is Byte ||
                value is UInt16 ||
                value is UInt32 ||
                value is UInt64 ||
                value is BigInteger ||
                value is DataPoint8BitUnsignedValue ||
                value is DataPoint8BitSignedValue ||
                value is DataPoint2OctetUnsignedValue ||
                value is DataPoint2OctetSignedValue ||
                value is DataPoint4OctetUnsignedValue ||
                value is DataPoint4OctetSignedValue ||
                value is DataPoint8OctetSignedValue;
        }

        /// <summary>
        /// By listed type, this and IsSignedInteger split IsInteger with no overlap. Each IsInteger
        /// entry appears in exactly one of them, and BigInteger counts as signed.
        /// </summary>
        public static bool IsUnsignedInteger(object value)
        {
            return
                value is Byte ||
                value is UInt16 ||
                value is UInt32 ||
                value is UInt64 ||
                value is DataPoint8BitUnsignedValue ||
                value is DataPoint2OctetUnsignedValue ||
                value is DataPoint4OctetUnsignedValue;
        }

        public static bool IsSignedInteger(object value)
        {
            return
                value is SByte ||
                value is Int32 ||
                value is Int16 ||
                value is Int64 ||
                value is BigInteger ||
                value is DataPoint8BitSignedValue ||
                value is DataPoint2OctetSignedValue ||
                value is DataPoint4OctetSignedValue ||
                value is DataPoint8OctetSignedValue;
        }

        /// <summary>
        /// Same float group as SydefenTypeChecker.IsFloat, but "is" also matches classes derived
        /// from the two float data points.
        /// </summary>
        public static bool IsFloat(object value)
        {
            return
                value is Single ||
                value is double ||
                value is decimal ||
                value is DataPoint2OctetFloatValue ||
                value is DataPoint4OctetFloatValue;
        }

        public static bool IsNumeric(object value)
        {
            return IsInteger(value) || IsFloat(value);
        }

        /// <summary>
        /// A plain Boolean and the boolean data point both match, as in SydefenTypeChecker.IsBool.
        /// </summary>
        public static bool IsBoolean(object value)
        {
            return
                value is Boolean ||
                value is DataPointBooleanValue;
        }

        public static bool IsString(object value)
        {
            return
                value is DataPointStringValue ||
                value is DataPointStringExtendedValue ||
                value is String;
        }

        /// <summary>
        /// The list includes DataPoint6OctetGenericValue, which appears in none of the
        /// SydefenBasicTypes groups.
        /// </summary>
        public static bool IsDataPointValue(object value)
        {
            // A plain Boolean, String or number returns false. Only instances of the listed
            // data-point classes or their subclasses count.
            return
                value is DataPointBooleanValue ||
                value is DataPoint1BitControlledValue ||
                value is DataPoint3BitControlledValue ||
                value is DataPointCharacterSetValue ||
                value is DataPoint8BitUnsignedValue ||
                value is DataPoint8BitSignedValue ||
                value is DataPointStatusWithModeValue ||
                value is DataPoint2OctetUnsignedValue ||
                value is DataPoint2OctetSignedValue ||
                value is DataPoint2OctetFloatValue ||
                value is DataPointTimeValue ||
                value is DataPointDateValue ||
                value is DataPoint4OctetUnsignedValue ||
                value is DataPoint4OctetSignedValue ||
                value is DataPoint4OctetFloatValue ||
                value is DataPointAccessValue ||
                value is DataPointStringValue ||
                value is DataPointStringExtendedValue ||
                value is DataPointByteArrayValue ||
                value is DataPointPSCValue ||
                value is DataPoint3x16BitSignedFloatValue ||
                value is DataPoint8OctetSignedValue ||
                value is DataPoint6OctetGenericValue;
        }
    }
}
