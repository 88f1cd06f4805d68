/*
 * Static, stateless predicates sort a Type into the string, bool, date/time, integer and float
 * groups, and detect System.Object and the DataPointValue base or its direct subclasses.
 * SydefenTypeComparer combines these answers to decide whether a sender type fits receiver types.
 * No state is shared, so the tests may be called in any order.
 */
using System;
using Sydefen.Definitions.DataPoint;


namespace Sydefen.Utils.Conversion
{
    /// <summary>
    /// Type-level tests that mirror the groups in SydefenBasicTypes. All tests compare exact types,
    /// so a subclass of a listed type does not match.
    /// </summary>
    public class SydefenTypeChecker
    {

        /// <summary>
        /// A null BaseType marks System.Object, but interface types also report a null BaseType, so
        /// they count as object here too. A null argument gives false.
        /// </summary>
        public static bool IsObject(Type tp)
        {
            return tp != null && tp.BaseType == null;
        }

        /// <summary>
        /// True as soon as any element has a null BaseType. A null or empty array gives false.
        /// </summary>
        public static bool IsObject(Type[] tps)
        {
            if (tps != null)
            {
                foreach(Type tp in tps)
                {
                    if (tp.BaseType == null)
                        return true;
                }
                
            }
            return false;
        }

        public static bool IsString(Type tp)
        {
            return tp == typeof (String) ||
                tp == typeof (DataPointStringValue) ||
                tp == typeof (DataPointStringExtendedValue);
        }

        public static bool IsBool(Type tp)
        {
            return tp == typeof (Boolean) ||
                   tp == typeof(DataPointBooleanValue);
        }

        public static bool IsDateTime(Type tp)
        {
            return tp == typeof(DateTime) ||
                 tp == typeof(DataPointDateValue) ||
                 tp == typeof(DataPointTimeValue);
        }

        /// <summary>
        /// BigInteger counts as an integer. Each data-point type matches only by exact identity
        /// with the listed classes.
        /// </summary>
        public static bool IsInteger(Type tp)
        {
            return tp == typeof(SByte) ||
                tp == typeof(Int16) ||
                tp == typeof(Int32) ||
                tp == typeof(Int64) ||
                tp == typeof(Byte) ||
                tp == typeof(UInt16) ||
                tp == typeof(UInt32) ||
                tp == typeof(UInt64) ||
                tp == typeof(System.Numerics.BigInteger) ||
                tp == typeof(DataPoint8BitUnsignedValue) ||
                tp == typeof(DataPoint8BitSignedValue) ||
                tp == typeof(DataPoint2OctetUnsignedValue) ||
                tp == typeof(DataPoint2OctetSignedValue) ||
                tp == typeof(DataPoint4OctetUnsignedValue) ||
                tp == typeof(DataPoint4OctetSignedValue) ||
                tp == typeof(DataPoint8OctetSignedValue);
        }

        /// <summary>
        /// Decimal is grouped with the floating types, so IsInteger(typeof(Decimal)) is false and
        /// IsFloat is true.
        /// </summary>
        public static bool IsFloat(Type tp)
        {
            return tp == typeof(Single) ||
                tp == typeof(Double) ||
                tp == typeof(Decimal) ||
                tp == typeof(DataPoint2OctetFloatValue) ||
                tp == typeof(DataPoint4OctetFloatValue);
        }

        /// <summary>
        /// Union of the two groups, e.g. typeof(UInt16) passes IsInteger and typeof(Double) passes
        /// IsFloat, so both are numeric.
        /// </summary>
        public static bool IsNumeric(Type tp)
        {
            return IsInteger(tp) || IsFloat(tp);
        }

        /// <summary>
        /// Matches DataPointValue itself only, never a subclass. A null argument gives false.
        /// </summary>
        public static bool IsDataPointValueBaseClass(Type tp)
        {
            bool retVal = false;
            if (tp != null)
            {
                retVal = (tp == typeof(DataPointValue));
            }
            return retVal;
        }

        /// <summary>
        /// Checks one BaseType step only, so a class derived from a subclass of DataPointValue
        /// gives false.
        /// </summary>
        public static bool IsDataPointValueDescendantClass(Type tp)
        {
            bool retVal = false;
            if (tp != null)
            {
                retVal = (tp.BaseType == typeof(DataPointValue));
            }
            return retVal;
        }
    }
}
