/*
 * Turns loosely typed values (.NET primitives, strings and DataPoint value objects) into .NET
 * types, and also wraps them back into DataPointValue objects. ConvertToNumericDotNetType,
 * ConvertToBooleanDotNetType and ConvertToStringDotNetType are the building blocks:
 * ConvertToDouble and ConvertToDataPointValue go through them, and the
 * SydefenValueChecker.IsBoolean test runs before any numeric type test. String numbers are parsed
 * with commas replaced by dots under en-US culture, so "3,5" and "3.5" both give 3.5. Most
 * failures are logged and mapped to null, NaN or false, while the
 * ConvertToUInt32/Int32/Int64/Boolean wrappers depend on Convert and catch only the exception
 * types listed at each call.
 */
using System;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.Utils.Conversion
{
    public class SydefenValueConverter
    {
        /// <summary>
        /// Null returns null. DataPoint string types are read through GetString, and plain strings
        /// pass through unchanged.
        /// </summary>
        public static string ConvertToStringDotNetType(object value)
        {
            string retVal = null;

            if (value is DataPointStringValue)
            {
                retVal = ((DataPointStringValue)value).GetString();
            }
            else if (value is DataPointStringExtendedValue)
            {
                retVal = ((DataPointStringExtendedValue)value).GetString();
            }
            else if (value is string)
            {
                retVal = (string)value;
            }
            else if (value is string)
            {
                retVal = (string)value;
            }
            else if(value!=null)
            {
                // Any other non-null value uses its own ToString, so a double 3.5 prints with the
                // current culture's decimal separator.
                retVal = value.ToString();
            }
            


            return retVal;
        }

        public static Boolean ConvertToBooleanDotNetType(object value)
        {
            // Held as object so that "no match" can stay null. Convert.ToBoolean(null) then
            // returns false, so every unmatched or failed case ends as false.
            object retVal = null;
            try
            {

                if (value is Boolean)
                {
                    retVal = (Boolean)value;
                }
                else if (value is DataPointBooleanValue)
                {
                    retVal = ((DataPointBooleanValue)value).ToBoolean();
                }
                else if (value is DataPointValue)
                {
                    retVal = ((DataPointValue)value).ToBoolean();

                }
                else
                {
                    double d;
                    // Only text that parses as a number in the current culture counts. "0" gives
                    // false and "2" gives true, but "True" is not a number and so also ends as
                    // false.
                    if (value != null && double.TryParse(value.ToString(), out d))
                    {


                        if (d == 0)
                        {
                            retVal = false;
                        }
                        else
                        {
                            retVal = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from a DataPoint conversion is logged, and the result falls back to
                // false.
                SimpleTrace.Error(ex.ToString());
            }


            return Convert.ToBoolean(retVal);
        }

        public static byte? ConvertToByteDotNetType(object value)
        {
            
            // Stays null when nothing below matches or parses, which is what the caller receives.
            byte? retVal = null;

            if(value is byte)
            {
                retVal = (byte) value;
            }
            else if (value is DataPoint8BitSignedValue)
            {
                retVal = ((DataPoint8BitSignedValue)value).ToByte();
            }
            else if (value is DataPoint8BitUnsignedValue)
            {
                retVal = ((DataPoint8BitUnsignedValue)value).ToByte();
            }
            else if (value is DataPointValue)
            {
                retVal = ((DataPointValue)value).ToByte();
            }
            else if (value is float && !float.IsNaN((float)value))
            {
                float retByte = ((float)value);
                if (retByte < byte.MinValue)
                {
                    retByte = byte.MinValue;
                }
                if (retByte > byte.MaxValue)
                {
                    retByte = byte.MaxValue;
                }

                // Convert.ToByte rounds half to even, so 12.5 gives 12 and 13.5 gives 14.
                retVal = Convert.ToByte(retByte);

            }
            else if (value is double && !double.IsNaN((double)value))
            {
                double retByte = ((double)value);
                if (retByte < byte.MinValue)
                {
                    retByte = byte.MinValue;
                }
                if (retByte > byte.MaxValue)
                {
                    retByte = byte.MaxValue;
                }

                retVal = Convert.ToByte(retByte);

            }
            else if (value is int)
            {
                int retByte = ((int)value);
                if (retByte < byte.MinValue)
                {
                    retByte = byte.MinValue;
                }
                if (retByte > byte.MaxValue)
                {
                    retByte = byte.MaxValue;
                }

                retVal = Convert.ToByte(retByte);

            }
            else if (value is uint)
            {
                uint retByte = ((uint)value);
          
                if (retByte > byte.MaxValue)
                {
                    retByte = byte.MaxValue;
                }

                retVal = Convert.ToByte(retByte);

            }

            // This is the fallback for anything not matched above, such as strings, long or short.
            // It also runs when a DataPoint branch left retVal null. A NaN float or double ends
            // here and stays null, because a NaN parse result is rejected.
            if (!retVal.HasValue && value != null)
            {
                byte nBytewert = 0;
                double dWert = 0;
                // The comma is replaced by a dot before parsing. NumberStyles.Number also allows
                // thousands separators, so "12,7" gives 13 and "1,000" becomes "1.000", which is
                // 1. A long of 1000 is clamped to 255.
                var bWert = double.TryParse(value.ToString().Replace(",", "."), NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-US"), out dWert);
                if (bWert && !double.IsNaN(dWert))
                {
                    if (dWert < byte.MinValue)
                    {
                        dWert = byte.MinValue;
                    }
                    if (dWert > byte.MaxValue)
                    {
                        dWert = byte.MaxValue;
                    }

                    retVal = Convert.ToByte(dWert);
                }
            }

            return retVal;
        }


        public static object ConvertToNumericDotNetType(object value)
        {
            object retVal = null;

            // This check comes first, so whatever SydefenValueChecker.IsBoolean accepts becomes
            // byte 1 or 0 and never reaches the numeric branches.
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool retPom = ConvertToBooleanDotNetType(value);
                if (retPom)
                {
                    retVal = (byte)1;
                }
                else
                {
                    retVal = (byte)0;
                }
            }
            else if (value is byte)
            {
                // Native numeric types are returned boxed as their own type, not widened, so
                // callers must not assume double.
                retVal = (byte)value;
            }
            else if (value is sbyte)
            {
                retVal = (sbyte)value;
            }
            else if (value is short)
            {
                retVal = (short)value;
            }
            else if (value is int)
            {
                retVal = (int)value;
            }
            else if (value is long)
            {
                retVal = (long)value;
            }
            else if (value is ushort)
            {
                retVal = (ushort)value;
            }
            else if (value is uint)
            {
                retVal = (uint)value;
            }
            else if (value is ulong)
            {
                retVal = (ulong)value;
            }
            else if (value is float)
            {
                retVal = (float)value;
            }
            else if (value is Single)
            {
                retVal = (float)value;
            }
            else if (value is double)
            {
                retVal = (double)value;
            }
            else if (value is decimal)
            {
                retVal = (decimal)value;
            }
            else if (value is DataPoint8BitUnsignedValue)
            {
                // DataPoint values are unwrapped through their typed getters and always come back
                // as a boxed double.
                retVal = (double)((DataPoint8BitUnsignedValue)value).GetBit8UnsignedValue();
            }
            else if (value is DataPoint8BitSignedValue)
            {
                retVal = (double)((DataPoint8BitSignedValue)value).GetBit8SignedValue();
            }
            else if (value is DataPoint2OctetUnsignedValue)
            {
                retVal = (double)((DataPoint2OctetUnsignedValue)value).GetOctet2UnsignedValue();
            }
            else if (value is DataPoint2OctetSignedValue)
            {
                retVal = (double)((DataPoint2OctetSignedValue)value).GetOctet2SignedValue();
            }
            else if (value is DataPoint4OctetUnsignedValue)
            {
                retVal = (double)((DataPoint4OctetUnsignedValue)value).GetOctet4UnsignedValue();
            }
            else if (value is DataPoint4OctetSignedValue)
            {
                retVal = (double)((DataPoint4OctetSignedValue)value).GetOctet4SignedValue();
            }
            else if (value is DataPoint2OctetFloatValue)
            {
                retVal = (double)((DataPoint2OctetFloatValue)value).GetOctet2FloatValue();
            }
            else if (value is DataPoint4OctetFloatValue)
            {
                retVal = (double)((DataPoint4OctetFloatValue)value).GetOctet4FloatValue();
            }
            else if (value is DataPoint8OctetSignedValue)
            {
                retVal = (double)((DataPoint8OctetSignedValue)value).GetOctet8SignedValue();
            }
            else if (value is string)
            {
                // Under NumberStyles.Float, after the comma is replaced, "2,5" gives 2.5 and "1e3"
                // gives 1000. Thousands grouping is not allowed, so "1,000" becomes 1.0. Text that
                // does not parse leaves the result null.
                string s = value as string;

                s = s.Replace(",", ".");
                Double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out d))
                {
                    retVal = d;
                }

            }

            return retVal;
        }

        /// <summary>
        /// Unlike ConvertToDouble, this method matches every type itself instead of going through
        /// ConvertToNumericDotNetType. Null and unmatched types give NaN.
        /// </summary>
        public static double ConvertToDoubleDotNetType(object value)
        {
            double retVal = double.NaN;

            try
            {
                if (value == null)
                {
                    retVal = double.NaN;
                }
                else if(SydefenValueChecker.IsBoolean(value))
                {
                    // Values accepted by IsBoolean become 1 or 0 before any numeric check. This
                    // matches the byte 1/0 that ConvertToNumericDotNetType returns.
                    Boolean retBoolean = ConvertToBooleanDotNetType(value);
                    if(retBoolean)
                    {
                        retVal = 1;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
                else if(value is byte)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is sbyte)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is short )
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is int)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is long)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is ushort)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is uint)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is ulong)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is float)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is Single)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is double)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is decimal)
                {
                    retVal = Convert.ToDouble(value);
                }
                else if(value is DataPoint8BitUnsignedValue)
                {
                    // The DataPoint getters are read and widened to double.
                    retVal = Convert.ToDouble(((DataPoint8BitUnsignedValue)value).GetBit8UnsignedValue());
                }
                else if (value is DataPoint8BitSignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint8BitSignedValue)value).GetBit8SignedValue());
                }
                else if (value is DataPoint2OctetUnsignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint2OctetUnsignedValue)value).GetOctet2UnsignedValue());
                }
                else if (value is DataPoint2OctetSignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint2OctetSignedValue)value).GetOctet2SignedValue());
                }
                else if (value is DataPoint4OctetUnsignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint4OctetUnsignedValue)value).GetOctet4UnsignedValue());
                }
                else if (value is DataPoint4OctetSignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint4OctetSignedValue)value).GetOctet4SignedValue());
                }
                else if (value is DataPoint2OctetFloatValue)
                {
                    retVal = Convert.ToDouble(((DataPoint2OctetFloatValue)value).GetOctet2FloatValue());
                }
                else if (value is DataPoint4OctetFloatValue)
                {
                    retVal = Convert.ToDouble(((DataPoint4OctetFloatValue)value).GetOctet4FloatValue());
                }
                else if (value is DataPoint8OctetSignedValue)
                {
                    retVal = Convert.ToDouble(((DataPoint8OctetSignedValue)value).GetOctet8SignedValue());
                }
                else if (value is string)
                {
                    string s = value as string;

                    s = s.Replace(",", ".");
                    Double d;
                    // A failed parse leaves the NaN set at the start, so "abc" gives NaN.
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-US"), out d))
                    {
                        retVal = d;
                    }

                }
            }
            catch(Exception ex)
            {
                // retVal is assigned only after a conversion succeeds, so a thrown exception
                // leaves it at NaN.
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Liefert den Wert als Double-Wert.
        /// Auch die DataPoint-Werte werden umgewandelt.
        /// </summary>
        /// <param name="val">Enthält den Wert, der ein Double sein sollte. Kann auch ein DataPoint-Value sein.</param>       
        /// <returns>Liefert NaN, falls die Umwandlung schief ging.</returns>
        public static double ConvertToDouble(Object val)
        {
            double retVal = double.NaN;
            try
            {
                // Null from ConvertToNumericDotNetType, such as an unparsable string or an
                // unsupported type, keeps the result at NaN. For example, true becomes byte 1 and
                // then 1.0, and "7,25" becomes 7.25.
                object nVal = ConvertToNumericDotNetType(val);
                if (nVal != null)
                {


                    retVal = Convert.ToDouble(nVal);




                }
            }
            catch (Exception ex)
            {
                retVal = double.NaN;
                SimpleTrace.DebugError(ex.ToString());
            }
            return retVal;
        }


        /// <summary>
        /// Liefert den Wert als UInt32-Wert (unsigned).
        /// Auch die DataPoint-Werte werden umgewandelt.
        /// </summary>
        /// <param name="val">Enthält den Wert, der ein UInt32 sein sollte.Kann auch ein DataPoint-Value sein.</param>       
        /// <returns>Liefert null, falls die Umwandlung schief ging.</returns>
        public static UInt32? ConvertToUInt32(Object val)
        {
            uint? retVal = null;

            if (val != null)
            {

                try
                {
                    // Uses Convert's IConvertible rules: strings are parsed in the current
                    // culture, and doubles are rounded half to even (2.5 gives 2). A negative
                    // value such as -1 throws OverflowException, so the result is null.
                    // Non-IConvertible objects throw InvalidCastException, which is also caught.
                    retVal = Convert.ToUInt32(val);

                }
                catch (FormatException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (ArgumentException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (InvalidCastException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (OverflowException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }


            }

            return retVal;
        }

        /// <summary>
        /// Liefert den Wert als Int32-Wert.
        /// Auch die DataPoint-Werte werden umgewandelt.
        /// </summary>
        /// <param name="val">Enthält den Wert, der ein Int32 sein sollte.Kann auch ein DataPoint-Value sein.</param>       
        /// <returns>Liefert null, falls die Umwandlung schief ging.</returns>
        public static Int32? ConvertToInt32(Object val)
        {
            Int32? retVal = null;

            if (val != null)
            {

                try
                {
                    // Decimal text such as "12.7" throws FormatException and gives null, while the
                    // double 12.7 rounds to 13. Values beyond the Int32 range overflow to null.
                    retVal = Convert.ToInt32(val);

                }
                catch (FormatException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (ArgumentException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (InvalidCastException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (OverflowException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }


            }

            return retVal;
        }

        /// <summary>
        /// Liefert den Wert als Int64-Wert.
        /// Auch die DataPoint-Werte werden umgewandelt.
        /// </summary>
        /// <param name="val">Enthält den Wert, der ein Int64 sein sollte.Kann auch ein DataPoint-Value sein.</param>       
        /// <returns>Liefert null, falls die Umwandlung schief ging.</returns>
        public static Int64? ConvertToInt64(Object val)
        {
            Int64? retVal = null;

            if (val != null)
            {
                try
                {
                    // The rounding rules are the same as the other wrappers: 3.5 gives 4 and 2.5
                    // gives 2. Strings must be integer text in the current culture.
                    retVal = Convert.ToInt64(val);
                }
                catch (FormatException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (ArgumentException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (InvalidCastException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (OverflowException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
            }

            return retVal;
        }

        #region ConvertToBoolean

        /// <summary>
        /// Liefert den Wert als Boolean-Wert.
        /// Auch die DataPoint-Werte werden umgewandelt.
        /// Double - Werte größer 0 ergeben true. Auch 2 ergibt true.
        /// </summary>
        /// <param name="val">Enthält den Wert, der ein Boolean sein sollte.Kann auch ein DataPoint-Value sein.</param>       
        /// <returns>Liefert null, falls die Umwandlung schief ging.</returns>
        public static Boolean? ConvertToBoolean(Object val)
        {
            Boolean? retVal = null;

            if (val != null)
            {
                try
                {
                    // Strings must read "True" or "False" in any case, so "1" throws
                    // FormatException and gives null. Numbers give true when they are non-zero, so
                    // 2.0 gives true. Only FormatException and InvalidCastException are caught,
                    // and any other exception reaches the caller.
                    retVal = Convert.ToBoolean(val);
                }
                catch (FormatException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
                catch (InvalidCastException ex)
                {
                    SimpleTrace.Warning(ex.ToString());
                }
            }

            return retVal;
        }
        #endregion

        /// <summary>
        /// Liefert den Wert als DataPoint-Value.
        /// Ist der Wert bereits ein DataPoint-Value, wird er unverändert geliefert.
        /// </summary>
        /// <param name="value">Enthält den umzuwandelnden Wert.</param>
        /// <returns>Liefert null, falls der Wert nicht umgewandelt werden kann.</returns>
        public static DataPointValue ConvertToDataPointValue(object value)
        {
            DataPointValue retVal = null;

            // The checks run in order and the first match wins: an existing DataPointValue first,
            // then boolean, float, integer and string as judged by SydefenValueChecker. A value
            // that none of them accepts returns null.
            if (value is DataPointValue)
            {
                retVal = (DataPointValue)value;
            }
            else if (SydefenValueChecker.IsBoolean(value))
            {
                retVal = new DataPointBooleanValue(ConvertToBooleanDotNetType(value));
            }
            else if (SydefenValueChecker.IsFloat(value))
            {
                // The value is narrowed to single precision through Convert.ToSingle. If
                // ConvertToNumericDotNetType returns null, Convert.ToSingle yields 0.
                retVal = new DataPoint4OctetFloatValue(Convert.ToSingle(ConvertToNumericDotNetType(value)));
            }
            else if (SydefenValueChecker.IsInteger(value))
            {
                // Doubles are rounded half to even by Convert.ToInt64, and a string such as "42"
                // first parses to 42.0 and then becomes 42.
                retVal = new DataPoint8OctetSignedValue(Convert.ToInt64(ConvertToNumericDotNetType(value)));
            }
            else if (SydefenValueChecker.IsString(value))
            {
                // The text comes from ConvertToStringDotNetType, so DataPoint string types are
                // unwrapped before being stored in the extended string value.
                retVal = new DataPointStringExtendedValue(Convert.ToString(ConvertToStringDotNetType(value)));
            }

            return retVal;
        }
    }
}
