/*
 * Builds six per-instance lists that sort CLR and data-point value types into groups: data-point
 * types with no numeric, string, bool or date/time meaning, then numeric, string, bool and
 * date/time groups, and a last list that holds only data-point types. The constructor fills every
 * list once, and nothing else in the class adds to them. Each property hands out the live list and
 * can swap in a new one. The numeric, string, bool and date/time groups match the exact-type tests
 * in SydefenTypeChecker one for one, so a type added here must also be added there to be
 * recognised by the comparers.
 */
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Lists;
using System;

namespace Sydefen.Utils.Conversion
{
    /// <summary>
    /// Holds the type groups as mutable state per instance, so two instances never share a list
    /// unless a caller assigns one through a setter.
    /// </summary>
    public class SydefenBasicTypes
    {
        /// <summary>
        /// Data-point types that fall in none of the numeric, string, bool or date/time groups
        /// below, such as DataPointByteArrayValue.
        /// </summary>
        private TypeList _SydefenTypes = new TypeList();
        private TypeList _SydefenNumericTypes = new TypeList();
        private TypeList _SydefenStringTypes = new TypeList();
        private TypeList _SydefenBoolTypes = new TypeList();
        private TypeList _SydefenDateTimeTypes = new TypeList();
        /// <summary>
        /// Only data-point types, drawn from every group except DataPointByteArrayValue and
        /// DataPointStringExtendedValue, and no CLR types such as Int32 or String.
        /// </summary>
        private TypeList _CytezaTypes = new TypeList();

        public SydefenBasicTypes()
        {
            _SydefenTypes.Add(typeof(DataPoint1BitControlledValue));
            _SydefenTypes.Add(typeof(DataPoint3BitControlledValue));
            _SydefenTypes.Add(typeof(DataPointCharacterSetValue));
            _SydefenTypes.Add(typeof(DataPointStatusWithModeValue));
            _SydefenTypes.Add(typeof(DataPointAccessValue));
            _SydefenTypes.Add(typeof(DataPointByteArrayValue));
            _SydefenTypes.Add(typeof(DataPointPSCValue));
            _SydefenTypes.Add(typeof(DataPoint3x16BitSignedFloatValue));

            // Same set as SydefenTypeChecker.IsInteger plus IsFloat: the CLR integers and
            // BigInteger, then Single, Double and Decimal, then the integer and float data points.
            _SydefenNumericTypes.Add(typeof(SByte));
            _SydefenNumericTypes.Add(typeof(Int16));
            _SydefenNumericTypes.Add(typeof(Int32));
            _SydefenNumericTypes.Add(typeof(Int64));
            _SydefenNumericTypes.Add(typeof(Byte));
            _SydefenNumericTypes.Add(typeof(UInt16));
            _SydefenNumericTypes.Add(typeof(UInt32));
            _SydefenNumericTypes.Add(typeof(UInt64));
            _SydefenNumericTypes.Add(typeof(System.Numerics.BigInteger));
            _SydefenNumericTypes.Add(typeof(Single));
            _SydefenNumericTypes.Add(typeof(Double));
            _SydefenNumericTypes.Add(typeof(Decimal));
            _SydefenNumericTypes.Add(typeof(DataPoint8BitUnsignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint8BitSignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint2OctetUnsignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint2OctetSignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint4OctetUnsignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint4OctetSignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint8OctetSignedValue));
            _SydefenNumericTypes.Add(typeof(DataPoint2OctetFloatValue));
            _SydefenNumericTypes.Add(typeof(DataPoint4OctetFloatValue));

            // String group: the CLR String plus both data-point string types, as in
            // SydefenTypeChecker.IsString.
            _SydefenStringTypes.Add(typeof(String));
            _SydefenStringTypes.Add(typeof(DataPointStringValue));
            _SydefenStringTypes.Add(typeof(DataPointStringExtendedValue));

            _SydefenBoolTypes.Add(typeof(Boolean));
            _SydefenBoolTypes.Add(typeof(DataPointBooleanValue));

            // Date/time group pairs DateTime with DataPointTimeValue and DataPointDateValue, the
            // same three types SydefenTypeChecker.IsDateTime accepts.
            _SydefenDateTimeTypes.Add(typeof(DateTime));
            _SydefenDateTimeTypes.Add(typeof(DataPointTimeValue));
            _SydefenDateTimeTypes.Add(typeof(DataPointDateValue));

            // Lists the data-point members of the date/time, bool, string and numeric groups
            // first, then the entries of _SydefenTypes except DataPointByteArrayValue.
            _CytezaTypes.Add(typeof(DataPointTimeValue));
            _CytezaTypes.Add(typeof(DataPointDateValue));
            _CytezaTypes.Add(typeof(DataPointBooleanValue));
            _CytezaTypes.Add(typeof(DataPointStringValue));
            _CytezaTypes.Add(typeof(DataPoint8BitUnsignedValue));
            _CytezaTypes.Add(typeof(DataPoint8BitSignedValue));
            _CytezaTypes.Add(typeof(DataPoint2OctetUnsignedValue));
            _CytezaTypes.Add(typeof(DataPoint2OctetSignedValue));
            _CytezaTypes.Add(typeof(DataPoint4OctetUnsignedValue));
            _CytezaTypes.Add(typeof(DataPoint4OctetSignedValue));
            _CytezaTypes.Add(typeof(DataPoint8OctetSignedValue));
            _CytezaTypes.Add(typeof(DataPoint2OctetFloatValue));
            _CytezaTypes.Add(typeof(DataPoint4OctetFloatValue));
            _CytezaTypes.Add(typeof(DataPoint1BitControlledValue));
            _CytezaTypes.Add(typeof(DataPoint3BitControlledValue));
            _CytezaTypes.Add(typeof(DataPointCharacterSetValue));
            _CytezaTypes.Add(typeof(DataPointStatusWithModeValue));
            _CytezaTypes.Add(typeof(DataPointAccessValue));
            _CytezaTypes.Add(typeof(DataPointPSCValue));
            _CytezaTypes.Add(typeof(DataPoint3x16BitSignedFloatValue));
        }

        /// <summary>
        /// The getter returns the list itself, so a caller that calls Add on it changes this
        /// instance's group. The setter replaces the whole list with no copy or null check.
        /// </summary>
        public TypeList SydefenTypes
        {
            get { return _SydefenTypes; }
            set { _SydefenTypes = value; }
        }

        public TypeList SydefenNumericTypes
        {
            get { return _SydefenNumericTypes; }
            set { _SydefenNumericTypes = value; }
        }

        public TypeList SydefenStringTypes
        {
            get { return _SydefenStringTypes; }
            set { _SydefenStringTypes = value; }
        }

        public TypeList SydefenBoolTypes
        {
            get { return _SydefenBoolTypes; }
            set { _SydefenBoolTypes = value; }
        }
        public TypeList SydefenDateTimeTypes
        {
            get { return _SydefenDateTimeTypes; }
            set { _SydefenDateTimeTypes = value; }
        }

        public TypeList CytezaTypes
        {
            get { return _CytezaTypes; }
            set { _CytezaTypes = value; }
        }
    }
}
