/*
 * Translates values between the SELDATRO runtime's Value type and Sydefen data point values.
 * ConvertValueFromSELDATRO picks a data point class from the value's TypeCode. ConvertToType
 * rebuilds a Value through the accessor for a target TypeCode. ConvertValueFromSydefen builds a
 * Value from either a data point object or a boxed primitive. When no branch matches they fall
 * back to null, the unchanged input, or a Value built from 0 respectively.
 */
using Sydefen.Definitions.DataPoint;
using SELDATRO.RuntimeEngine;
using System;

namespace Sydefen.ComponentProvider.Components.GraphicalLogic
{
    public static class GraphicalLogicConverters
    {
        /// <summary>
        /// Returns null for type codes without a branch, such as UInt64 or String, so callers must
        /// check the result before using it.
        /// </summary>
        public static DataPointValue? ConvertValueFromSELDATRO(Value val)
        {
            // Starts as null so that an unmatched TypeCode leaves nothing to return.
            DataPointValue? dpValOut = null;

            if (val.ValueType == TypeCode.Boolean)
            {
                dpValOut = new DataPointBooleanValue(val.AsBoolean);
            }
            else if (val.ValueType == TypeCode.Byte)
            {
                dpValOut = new DataPoint8BitUnsignedValue(val.AsUInt8);
            }
            else if (val.ValueType == TypeCode.SByte)
            {
                dpValOut = new DataPoint8BitSignedValue(val.AsInt8);
            }
            else if (val.ValueType == TypeCode.Int16)
            {
                // Example: a Value of TypeCode.Int16 holding -5 becomes a
                // DataPoint2OctetSignedValue read through AsInt16.
                dpValOut = new DataPoint2OctetSignedValue(val.AsInt16);
            }
            else if (val.ValueType == TypeCode.UInt16)
            {
                dpValOut = new DataPoint2OctetUnsignedValue(val.AsUInt16);
            }
            else if (val.ValueType == TypeCode.Int32)
            {
                dpValOut = new DataPoint4OctetSignedValue(val.AsInt32);
            }
            else if (val.ValueType == TypeCode.UInt32)
            {
                dpValOut = new DataPoint4OctetUnsignedValue(val.AsUInt32);
            }
            else if (val.ValueType == TypeCode.Single)
            {
                dpValOut = new DataPoint2OctetFloatValue(val.AsSingle);
            }
            else if (val.ValueType == TypeCode.Double)
            {
                dpValOut = new DataPoint4OctetFloatValue(val.AsSingle);
            }
            else if (val.ValueType == TypeCode.Int64)
            {
                // Only the first matching TypeCode branch runs, since the checks form a single
                // else-if chain.
                dpValOut = new DataPoint8OctetSignedValue(val.AsInt64);
            }

            return dpValOut;
        }

        /// <summary>
        /// Conversion goes through the As accessor that matches DestTypeCode. If that accessor
        /// throws, the exception is traced as an error and valIn comes back unchanged. Type codes
        /// without a branch, such as String or DateTime, also return valIn.
        /// </summary>
        public static Value ConvertToType(Value valIn, TypeCode DestTypeCode)
        {
            try
            {
                if (DestTypeCode == TypeCode.Boolean)
                {
                    return new Value(valIn.AsBoolean);
                }
                else if (DestTypeCode == TypeCode.Byte)
                {
                    return new Value(valIn.AsUInt8);
                }
                else if (DestTypeCode == TypeCode.SByte)
                {
                    return new Value(valIn.AsInt8);
                }
                else if (DestTypeCode == TypeCode.Int16)
                {
                    return new Value(valIn.AsInt16);
                }
                else if (DestTypeCode == TypeCode.UInt16)
                {
                    return new Value(valIn.AsUInt16);
                }
                else if (DestTypeCode == TypeCode.Int32)
                {
                    return new Value(valIn.AsInt32);
                }
                else if (DestTypeCode == TypeCode.UInt32)
                {
                    return new Value(valIn.AsUInt32);
                }
                else if(DestTypeCode == TypeCode.UInt64)
                {
                    return new Value(valIn.AsUInt64);
                }
                else if (DestTypeCode == TypeCode.Single)
                {
                    return new Value(valIn.AsSingle);
                }
                else if (DestTypeCode == TypeCode.Double)
                {
                    return new Value(valIn.AsDouble);
                }
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, so callers cannot tell a failed conversion
                // from an unmatched type code except by the returned Value's type.
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
            }

            return valIn;
        }

        /// <summary>
        /// Data point objects are matched by exact runtime type through GetType(), so a subclass of
        /// a listed class matches no branch. Anything unmatched yields a Value built from 0,
        /// including null, which fails every is test.
        /// </summary>
        public static Value ConvertValueFromSydefen(object dptObj)
        {
            if (dptObj is DataPointValue)
            {
                DataPointValue dpVal = (DataPointValue)dptObj;

                if (dpVal.GetType() == typeof(DataPointBooleanValue))
                {
                    return new Value(dpVal.ToBoolean(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint1BitControlledValue) ||
                    dpVal.GetType() == typeof(DataPoint3BitControlledValue) ||
                    dpVal.GetType() == typeof(DataPoint8BitUnsignedValue) ||
                    dpVal.GetType() == typeof(DataPointPSCValue))
                {
                    return new Value(dpVal.ToByte(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint8BitSignedValue))
                {
                    return new Value(dpVal.ToSByte(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint2OctetUnsignedValue))
                {
                    return new Value(dpVal.ToUInt16(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint2OctetSignedValue))
                {
                    return new Value(dpVal.ToInt16(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint2OctetFloatValue))
                {
                    // Float data points supply their number through their own GetOctet2FloatValue
                    // or GetOctet4FloatValue getter, which feeds the Value.
                    DataPoint2OctetFloatValue dpRealVal = (DataPoint2OctetFloatValue)dpVal;
                    return new Value(dpRealVal.GetOctet2FloatValue());
                }
                else if (dpVal.GetType() == typeof(DataPoint4OctetUnsignedValue))
                {
                    return new Value(dpVal.ToUInt32(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint4OctetSignedValue))
                {
                    return new Value(dpVal.ToInt32(null));
                }
                else if (dpVal.GetType() == typeof(DataPoint4OctetFloatValue))
                {
                    DataPoint4OctetFloatValue dpRealVal = (DataPoint4OctetFloatValue)dpVal;
                    return new Value(dpRealVal.GetOctet4FloatValue());
                }
                else if (dpVal.GetType() == typeof(DataPoint8OctetSignedValue))
                {
                    return new Value(dpVal.ToInt64(null));
                }
            }
            else
            {
                // Boxed primitives are unboxed with a cast of the exact type the preceding is test
                // checked, e.g. a boxed int 42 becomes a Value from int 42. A boxed char, decimal
                // or string matches none of these and falls through.
                if (dptObj is bool)
                {
                    return new Value((bool)dptObj);
                }
                else if (dptObj is Byte)
                {
                    return new Value((Byte)dptObj);
                }
                else if (dptObj is sbyte)
                {
                    return new Value((sbyte)dptObj);
                }
                else if (dptObj is short)
                {
                    return new Value((short)dptObj);
                }
                else if (dptObj is ushort)
                {
                    return new Value((ushort)dptObj);
                }
                else if (dptObj is int)
                {
                    return new Value((int)dptObj);
                }
                else if (dptObj is uint)
                {
                    return new Value((uint)dptObj);
                }
                else if (dptObj is long)
                {
                    return new Value((long)dptObj);
                }
                else if (dptObj is ulong)
                {
                    return new Value((ulong)dptObj);
                }
                else if (dptObj is float)
                {
                    return new Value((float)dptObj);
                }
                else if (dptObj is double)
                {
                    return new Value((double)dptObj);
                }
            }
            // Reached for null, for objects of unlisted types, and for data point classes without
            // a branch.
            return new Value(0);
        }
    } //public static class GraphicalLogicConverters
}
