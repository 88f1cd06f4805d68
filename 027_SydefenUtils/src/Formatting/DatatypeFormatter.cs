/*
 * Turns data point values and plain .NET numbers, dates and strings into display text, optionally
 * scaled by a multiplication factor, and maps data point value types to and from their descriptive
 * names. The two FormatWithFactor overloads scale a value into a double, or parse numeric text,
 * and then hand the result to Format. Format picks a branch by the value's runtime type and
 * applies the caller's format string and culture. GetMultipliedNumericValue scales without a
 * format string, renders with the current culture and rounds integer types back to whole numbers.
 * GetTypeFromString and GetEISTypeAsStringFromDataPointValueType use the same name table in
 * opposite directions. There are no fields and every method is static, so the calls can be made in
 * any order.
 */
using System;
using System.Linq;
using System.Text;

using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using System.Globalization;
using System.Xml;

namespace Sydefen.Utils.Formatting
{
    public class DatatypeFormatter
    {
        /// <summary>
        /// The instance this constructor creates holds no state, since every method of the class is
        /// static.
        /// </summary>
        public DatatypeFormatter() { }

        /// <summary>
        /// Scales a numeric value by Factor and formats it through Format. When Factor is exactly 1
        /// the value is passed on untouched, so its own type branch in Format applies. Otherwise
        /// each recognised numeric or numeric data point value becomes a double, so Format takes
        /// its double branch. For example, Int16 250 with Factor 0.5 becomes 125.0, and with format
        /// "0.0" and the invariant culture it gives "125.0". Values of any other type keep their
        /// type and are formatted as if no factor were given.
        /// </summary>
        public static string FormatWithFactor(object lastMessage, double Factor, string sFormat, CultureInfo ci = null)
        {
            object dValue = lastMessage;
            // Exact comparison with 1: every other factor, including 0 and negative values, takes
            // the scaling path.
            if (Factor != 1)
            {
                if (dValue is double)
                {
                    dValue = (double)dValue * Factor;
                }
                else if (dValue is Int32)
                {
                    // An int multiplied by a double yields a double, so from here on the boxed
                    // value is a Double rather than an Int32; each numeric branch below widens the
                    // same way.
                    dValue = (Int32)dValue * Factor;
                }
                else if (dValue is UInt32)
                {
                    dValue = (UInt32)dValue * Factor;
                }
                else if (dValue is Int16)
                {
                    dValue = (Int16)dValue * Factor;
                }
                else if (dValue is UInt16)
                {
                    dValue = (UInt16)dValue * Factor;
                }
                else if (dValue is Int64)
                {
                    dValue = (Int64)dValue * Factor;
                }
                else if (dValue is UInt64)
                {
                    dValue = (UInt64)dValue * Factor;
                }
                else if (dValue is float)
                {
                    dValue = (float)dValue * Factor;
                }
                else if (dValue is byte)
                {
                    dValue = (byte)dValue * Factor;
                }
                else if (dValue is DataPoint8BitUnsignedValue)
                {
                    // Data point values are unwrapped through their getter before scaling, so
                    // Format receives a plain double here and not the data point object.
                    dValue = ((DataPoint8BitUnsignedValue)dValue).GetBit8UnsignedValue() * Factor;
                }
                else if (dValue is DataPoint8BitSignedValue)
                {
                    dValue = ((DataPoint8BitSignedValue)dValue).GetBit8SignedValue() * Factor;
                }
                else if (dValue is DataPoint2OctetUnsignedValue)
                {
                    dValue = ((DataPoint2OctetUnsignedValue)dValue).GetOctet2UnsignedValue() * Factor;
                }
                else if (dValue is DataPoint2OctetSignedValue)
                {
                    dValue = ((DataPoint2OctetSignedValue)dValue).GetOctet2SignedValue() * Factor;
                }
                else if (dValue is DataPoint2OctetFloatValue)
                {
                    dValue = ((DataPoint2OctetFloatValue)dValue).GetOctet2FloatValue() * Factor;
                }
                else if (dValue is DataPoint4OctetUnsignedValue)
                {
                    dValue = ((DataPoint4OctetUnsignedValue)dValue).GetOctet4UnsignedValue() * Factor;
                }
                else if (dValue is DataPoint4OctetSignedValue)
                {
                    dValue = ((DataPoint4OctetSignedValue)dValue).GetOctet4SignedValue() * Factor;
                }
                else if (dValue is DataPoint4OctetFloatValue)
                {
                    dValue = ((DataPoint4OctetFloatValue)dValue).GetOctet4FloatValue() * Factor;
                }
                else if (dValue is DataPointByteArrayValue)
                {
                    // A byte array is not scaled; it is replaced by the result of GetString, and
                    // Format then handles that result by its own type.
                    dValue = ((DataPointByteArrayValue)dValue).GetString();
                }
                else if (dValue is DataPoint8OctetSignedValue)
                {
                    dValue = ((DataPoint8OctetSignedValue)dValue).GetOctet8SignedValue() * Factor;
                }
                // Values matched by none of the branches above, such as a DataPointBooleanValue,
                // reach Format unchanged.
                return DatatypeFormatter.Format(dValue, sFormat, ci);
            }

            return DatatypeFormatter.Format(lastMessage, sFormat, ci);
        }

        /// <summary>
        /// Variant for values held as text. With bValueIsNumeric, the text is parsed with the
        /// invariant culture, so the dot is the decimal separator, but the output uses ci. For
        /// example, "12.5" with Factor 2, format "0.0" and a German culture gives "25,0". Factor is
        /// applied even when it is 1, and the result always goes through Format's double branch.
        /// Without the flag, the text goes to Format as a string and comes back unchanged, provided
        /// sFormat is not null.
        /// </summary>
        public static string FormatWithFactor(string lastMessage, double Factor, string sFormat, bool bValueIsNumeric, CultureInfo ci = null)
        {
            string s = lastMessage;
            if (bValueIsNumeric)
            {
                // The value stays 0 when parsing fails, so unparsable or out-of-range text is
                // shown as a formatted zero instead of throwing.
                double dValue = 0;
                try
                {
                    dValue = Factor * global::System.Convert.ToDouble(lastMessage, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (FormatException fex)
                {
                    // The failure is only logged as a warning; the zero result is the caller's
                    // only sign of it.
                    SimpleTrace.Warning(fex.ToString());
                }
                catch (OverflowException fex)
                {
                    SimpleTrace.Warning(fex.ToString());
                }
                return DatatypeFormatter.Format(dValue, sFormat, ci);
            }

            return DatatypeFormatter.Format(s, sFormat, ci);
        }

        /// <summary>
        /// Formats one value by its runtime type. If either the value or sFormat is null, the
        /// result is the empty string, even for a string value. Branches are tried in order and the
        /// first matching type test wins, so a type deriving from one tested earlier is formatted
        /// by that earlier branch. Numeric and date branches use sFormat as a standard or custom
        /// format string with ci, and a null ci lets the runtime use the current culture. Composite
        /// data point types call their own ToString(ci) or getter and ignore sFormat.
        /// </summary>
        public static string Format(object lastMessage, string sFormat, CultureInfo ci = null)
        {
            string s = "";
            // The whole if/else chain depends on this one unbraced condition, so null input skips
            // straight to the return with "".
            if (lastMessage != null && sFormat != null)
                if (lastMessage is string)
                { s = lastMessage as string; }
                else if (lastMessage is DataPoint3BitControlledValue)
                { s = ((DataPoint3BitControlledValue)lastMessage).ToString(ci); }
                else if (lastMessage is DataPoint1BitControlledValue)
                { s = ((DataPoint1BitControlledValue)lastMessage).ToString(ci); }
                else if (lastMessage is DataPoint2OctetSignedValue)
                { s = ((DataPoint2OctetSignedValue)lastMessage).GetOctet2SignedValue().ToString(sFormat, ci); }
                else if (lastMessage is DataPoint2OctetUnsignedValue)
                { UInt16 v = ((DataPoint2OctetUnsignedValue)lastMessage).GetOctet2UnsignedValue(); s = v.ToString(sFormat, ci); }
                else if (lastMessage is DataPoint4OctetUnsignedValue)
                { UInt32 v = ((DataPoint4OctetUnsignedValue)lastMessage).GetOctet4UnsignedValue(); s = v.ToString(sFormat, ci); }
                else if (lastMessage is DataPoint4OctetSignedValue)
                { Int32 v = ((DataPoint4OctetSignedValue)lastMessage).GetOctet4SignedValue(); s = v.ToString(sFormat, ci); }
                else if (lastMessage is DataPoint8BitSignedValue)
                { SByte v = ((DataPoint8BitSignedValue)lastMessage).GetBit8SignedValue(); s = v.ToString(sFormat, ci); }
                else if (lastMessage is DataPointAccessValue)
                { s = ((DataPointAccessValue)lastMessage).GetAccessString(); }
                else if (lastMessage is DataPointStatusWithModeValue)
                { s = ((DataPointStatusWithModeValue)lastMessage).ToString(ci); }
                else if(lastMessage is DataPointPSCValue)
                { s = ((DataPointPSCValue)lastMessage).ToString(ci); }                                
                else if (lastMessage is DataPointStringValue)
                { s = ((DataPointStringValue)lastMessage).ToString(ci); }
                else if (lastMessage is DataPoint3x16BitSignedFloatValue)
                { s = ((DataPoint3x16BitSignedFloatValue)lastMessage).ToString(ci); }
                else if (lastMessage is DataPoint8OctetSignedValue)
                { Int64 l = ((DataPoint8OctetSignedValue)lastMessage).GetOctet8SignedValue(); s = l.ToString(sFormat, ci); }
                else if (lastMessage is float)
                { float f = (float)lastMessage; s = f.ToString(sFormat, ci); }
                else if (lastMessage is double)
                { s = ((double)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is TimeSpan)
                {
                    // A TimeSpan is not passed to ToString. Instead, sFormat is treated as a
                    // template whose %H, %M and %S tokens are replaced, and all other characters
                    // are copied through.
                    TimeSpan ts = (TimeSpan)lastMessage;
                    // Whole days are folded into the hour count so that durations over a day keep
                    // counting up: 1 day, 2 h, 5 min, 7 s with "%H:%M:%S" gives "26:05:07".
                    int hours = (24 * ts.Days) + ts.Hours;
                    string shours = hours.ToString();
                    // A one-digit hour count is taken from ts.Hours and padded to two digits, so 3
                    // h gives "03". Longer counts are inserted as they are, such as "26" or "100".
                    if (shours.Length == 1)
                        sFormat = sFormat.Replace("%H", ts.Hours.ToString("00"));
                    else
                        sFormat = sFormat.Replace("%H", shours);
                    // Minutes and seconds are always padded to two digits, and fractions of a
                    // second are dropped.
                    sFormat = sFormat.Replace("%M", ts.Minutes.ToString("00"));
                    sFormat = sFormat.Replace("%S", ts.Seconds.ToString("00"));
                    s = sFormat;
                }
                else if (lastMessage is DataPointTimeValue)
                { System.DateTime dt = ((DataPointTimeValue)lastMessage).GetTime(); s = dt.ToString(sFormat, ci); }
                else if (lastMessage is DataPointDateValue)
                { System.DateTime dt = ((DataPointDateValue)lastMessage).GetDate(); s = dt.ToString(sFormat, ci); }
                else if (lastMessage is DataPoint8BitUnsignedValue)
                { Byte byt = ((DataPoint8BitUnsignedValue)lastMessage).GetBit8UnsignedValue(); s = byt.ToString(sFormat, ci); }
                else if (lastMessage is DataPoint2OctetFloatValue)
                { float f = ((DataPoint2OctetFloatValue)lastMessage).GetOctet2FloatValue(); s = f.ToString(sFormat, ci); }
                else if (lastMessage is DataPointByteArrayValue)
                { s = ((DataPointByteArrayValue)lastMessage).GetString(); }
                else if (lastMessage is DataPoint4OctetFloatValue)
                { float f = ((DataPoint4OctetFloatValue)lastMessage).GetOctet4FloatValue(); s = f.ToString(sFormat, ci); }
                else if (lastMessage is byte)
                { Byte byt = (byte)lastMessage; s = ((byte)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is sbyte)
                { SByte byt = (sbyte)lastMessage; s = ((sbyte)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is int)
                { Int32 i = (Int32)lastMessage; s = i.ToString(sFormat, ci); }
                else if (lastMessage is short)
                { Int32 i = (Int16)lastMessage; s = i.ToString(sFormat, ci); }
                else if (lastMessage is uint)
                { s = ((UInt32)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is ushort)
                { s = ((UInt16)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is ulong)
                { s = ((UInt64)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is long)
                { s = ((Int64)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is DateTime)
                { s = ((DateTime)lastMessage).ToString(sFormat, ci); }
                else if (lastMessage is DataPointBooleanValue)
                { s = ((DataPointBooleanValue)lastMessage).ToString(ci); }
                else if(lastMessage is bool)
                { s = ((bool)lastMessage).ToString(ci); }                                
                else if (lastMessage is DataPointStringExtendedValue)
                { s = ((DataPointStringExtendedValue)lastMessage).ToString(ci); }
                else
                {
                    // Any type not matched above goes to String.Format, where sFormat acts as a
                    // composite format such as "{0}" or "{0:N2}". A sFormat without a placeholder
                    // comes back literally, and one with malformed braces throws FormatException.
                    s = String.Format(sFormat, lastMessage);
                }
            return s;
        }
        // for value convertion with the value factor to get a corrct numeric value
        public static string GetMultipliedNumericValue(double Factor, object Value)
        {
            // Multiplies Value by Factor and returns it as text with no format string, in the
            // current culture. Integer types, including integer data points, are scaled as doubles
            // and rounded back by Convert.ToInt64 or ToUInt64, which round halves to even: Int32 7
            // with Factor 0.5 gives "4", and Int32 5 gives "2". Results are held in Int64 or
            // UInt64, so they can exceed the input type's range. A product out of that range, or
            // one rounding below zero for an unsigned type, raises OverflowException and is
            // replaced by that type's maximum.
            string strNewValue = null;

            if (Value is System.Double)
            {
                double d = (double)Value;
                try
                {
                    d = d * Factor;
                }
                catch (OverflowException)
                {
                    d = System.Double.MaxValue;
                }
                strNewValue = d.ToString();
            }
            else if (Value is System.SByte)
            {
                Int64 Val = System.Convert.ToInt64(Value);
                try
                {
                    // The sbyte is multiplied as a float widened to double, so -3 with Factor 0.5
                    // gives -1.5, which rounds to even as -2.
                    Val = System.Convert.ToInt64((float)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.Byte)
            {
                UInt64 Val = System.Convert.ToUInt64(Value);
                try
                {
                    // With a negative Factor the product is negative, so 10 times -1 gives -10.
                    // ToUInt64 rejects this, and the text becomes "18446744073709551615".
                    Val = System.Convert.ToUInt64((float)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.Int16)
            {
                Int64 Val = System.Convert.ToInt64(Value);
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.UInt16)
            {
                UInt64 Val = System.Convert.ToUInt64(Value);
                try
                {
                    Val = System.Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.Int32)
            {
                Int64 Val = System.Convert.ToInt64(Value);
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.UInt32)
            {
                UInt64 Val = System.Convert.ToUInt64(Value);
                try
                {
                    Val = Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.Int64)
            {
                // Int64 values pass through double before scaling, so magnitudes above 2^53 lose
                // low digits even with Factor 1. Int64.MaxValue times 1 rounds up to 2^63 and
                // overflows, and the catch turns it back into Int64.MaxValue.
                Int64 Val = (Int64)Value;
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.UInt64)
            {
                UInt64 Val = (UInt64)Value;
                try
                {
                    Val = Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is System.Single)
            {
                double Val = 0;
                try
                {
                    // The float product stays a fractional double and is not rounded, unlike the
                    // integer branches.
                    Val = System.Convert.ToDouble((float)Value * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Double.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint2OctetFloatValue)
            {
                // Float data points also keep their fraction, and the product is printed as a
                // double.
                double Val = ((DataPoint2OctetFloatValue)Value).GetOctet2FloatValue();
                try
                {
                    Val = Val * Factor;
                }
                catch (OverflowException)
                {
                    Val = System.Double.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint2OctetSignedValue)
            {
                Int64 Val = ((DataPoint2OctetSignedValue)Value).GetOctet2SignedValue();
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint2OctetUnsignedValue)
            {
                UInt64 Val = ((DataPoint2OctetUnsignedValue)Value).GetOctet2UnsignedValue();
                try
                {
                    Val = System.Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint4OctetFloatValue)
            {
                double Val = (double)((DataPoint4OctetFloatValue)Value).GetOctet4FloatValue();
                try
                {
                    Val = (double)((float)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Double.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint4OctetSignedValue)
            {
                Int64 Val = ((DataPoint4OctetSignedValue)Value).GetOctet4SignedValue();
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint4OctetUnsignedValue)
            {
                UInt64 Val = ((DataPoint4OctetUnsignedValue)Value).GetOctet4UnsignedValue();
                try
                {
                    Val = System.Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint8BitSignedValue)
            {
                Int64 Val = ((DataPoint8BitSignedValue)Value).GetBit8SignedValue();
                try
                {
                    Val = System.Convert.ToInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint8BitUnsignedValue)
            {
                UInt64 Val = ((DataPoint8BitUnsignedValue)Value).GetBit8UnsignedValue();
                try
                {
                    Val = System.Convert.ToUInt64((double)Val * Factor);
                }
                catch (OverflowException)
                {
                    Val = System.UInt64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else if (Value is DataPoint8OctetSignedValue)
            {
                Int64 Val = ((DataPoint8OctetSignedValue)Value).GetOctet8SignedValue();
                try
                {
                    // Skipping the multiplication for Factor 1 keeps all 64 bits. The double round
                    // trip would otherwise change values above 2^53, so 9007199254740993 would
                    // become 9007199254740992.
                    if (Factor != 1)
                    {
                        Val = System.Convert.ToInt64((double)Val * Factor);
                    }

                }
                catch (OverflowException)
                {
                    Val = System.Int64.MaxValue;
                }
                strNewValue = Val.ToString();
            }
            else
            {
                // Other types, such as strings and bool, are returned unscaled via ToString. Value
                // must not be null here, because calling ToString on null throws
                // NullReferenceException.
                strNewValue = Value.ToString();
            }

            return strNewValue;
        }

        /// <summary>
        /// Maps a data point type name to its Type by exact, case-sensitive string comparison. The
        /// names match those that GetEISTypeAsStringFromDataPointValueType produces, so all 21
        /// listed types round-trip between the two methods. Any other text is passed to
        /// Type.GetType as a type name. That call searches this assembly and the core library
        /// unless the name is assembly-qualified, and it returns null when nothing is found.
        /// </summary>
        public static Type GetTypeFromString(string sType)
        {
            Type dptType = null;

            if (sType == "Boolean EIS1")
            {
                dptType = typeof(DataPointBooleanValue);
            }
            else if (sType == "3-Bit Controlled EIS2")
            {
                dptType = typeof(DataPoint3BitControlledValue);
            }
            else if (sType == "Time EIS3")
            {
                dptType = typeof(DataPointTimeValue);
            }
            else if (sType == "Date EIS4")
            {
                dptType = typeof(DataPointDateValue);
            }
            else if (sType == "2-Octet Float EIS5")
            {
                dptType = typeof(DataPoint2OctetFloatValue);
            }
            else if (sType == "8-Bit Unsigned EIS6")
            {
                dptType = typeof(DataPoint8BitUnsignedValue);
            }
            else if (sType == "1-Bit Controlled EIS8")
            {
                dptType = typeof(DataPoint1BitControlledValue);
            }
            else if (sType == "4-Octet Float EIS9")
            {
                dptType = typeof(DataPoint4OctetFloatValue);
            }
            else if (sType == "2-Octet Signed EIS10")
            {
                dptType = typeof(DataPoint2OctetSignedValue);
            }
            else if (sType == "2-Octet Unsigned EIS10")
            {
                dptType = typeof(DataPoint2OctetUnsignedValue);
            }
            else if (sType == "4-Octet Unsigned EIS11")
            {
                dptType = typeof(DataPoint4OctetUnsignedValue);
            }
            else if (sType == "4-Octet Signed EIS11")
            {
                dptType = typeof(DataPoint4OctetSignedValue);
            }
            else if (sType == "8-Bit Signed EIS14")
            {
                dptType = typeof(DataPoint8BitSignedValue);
            }
            else if (sType == "Access")
            {
                dptType = typeof(DataPointAccessValue);
            }
            else if (sType == "Status with mode")
            {
                dptType = typeof(DataPointStatusWithModeValue);
            }
            else if (sType == "String")
            {
                dptType = typeof(DataPointStringValue);
            }
            else if (sType == "3x16 Bit Signed Float")
            {
                dptType = typeof(DataPoint3x16BitSignedFloatValue);
            }
            else if (sType == "String Extended")
            {
                dptType = typeof(DataPointStringExtendedValue);
            }
            else if (sType == "Byte array")
            {
                dptType = typeof(DataPointByteArrayValue);
            }
            else if (sType == "8-Octet Signed")
            {
                dptType = typeof(DataPoint8OctetSignedValue);
            }
            else if (sType == "PSC Value")
            {
                dptType = typeof(DataPointPSCValue);
            }
            else
            {
                // A null sType fails every comparison above and reaches Type.GetType, which throws
                // ArgumentNullException.
                dptType = Type.GetType(sType);
            }

            return dptType;
        }

        /// <summary>
        /// Reverse of GetTypeFromString. Comparison uses exact Type equality, so a subclass of a
        /// listed type, or any unlisted type, yields the empty string. Two pairs of types share an
        /// EIS number (EIS10 and EIS11 for signed and unsigned), so only the leading size and sign
        /// words tell them apart.
        /// </summary>
        public static string GetEISTypeAsStringFromDataPointValueType(Type type)
        {
            string dpt = string.Empty;

            if (type == typeof(DataPointBooleanValue))
            {
                dpt = "Boolean EIS1";
            }
            else if (type == typeof(DataPoint3BitControlledValue))
            {
                dpt = "3-Bit Controlled EIS2";
            }
            else if (type == typeof(DataPointTimeValue))
            {
                dpt = "Time EIS3";
            }
            else if (type == typeof(DataPointDateValue))
            {
                dpt = "Date EIS4";
            }
            else if (type == typeof(DataPoint2OctetFloatValue))
            {
                dpt = "2-Octet Float EIS5";
            }
            else if (type == typeof(DataPoint8BitUnsignedValue))
            {
                dpt = "8-Bit Unsigned EIS6";
            }
            else if (type == typeof(DataPoint1BitControlledValue))
            {
                dpt = "1-Bit Controlled EIS8";
            }
            else if (type == typeof(DataPoint4OctetFloatValue))
            {
                dpt = "4-Octet Float EIS9";
            }
            else if (type == typeof(DataPoint2OctetSignedValue))
            {
                dpt = "2-Octet Signed EIS10";
            }
            else if (type == typeof(DataPoint2OctetUnsignedValue))
            {
                dpt = "2-Octet Unsigned EIS10";
            }
            else if (type == typeof(DataPoint4OctetUnsignedValue))
            {
                dpt = "4-Octet Unsigned EIS11";
            }
            else if (type == typeof(DataPoint4OctetSignedValue))
            {
                dpt = "4-Octet Signed EIS11";
            }
            else if (type == typeof(DataPoint8BitSignedValue))
            {
                dpt = "8-Bit Signed EIS14";
            }
            else if (type == typeof(DataPointAccessValue))
            {
                dpt = "Access";
            }
            else if (type == typeof(DataPointStatusWithModeValue))
            {
                dpt = "Status with mode";
            }
            else if (type == typeof(DataPointStringValue))
            {
                dpt = "String";
            }
            else if (type == typeof(DataPoint3x16BitSignedFloatValue))
            {
                dpt = "3x16 Bit Signed Float";
            }
            else if (type == typeof(DataPointStringExtendedValue))
            {
                dpt = "String Extended";
            }
            else if (type == typeof(DataPointByteArrayValue))
            {
                dpt = "Byte array";
            }
            else if (type == typeof(DataPoint8OctetSignedValue))
            {
                dpt = "8-Octet Signed";
            }
            else if (type == typeof(DataPointPSCValue))
            {
                dpt = "PSC Value";
            }
            return dpt;
        }

        /// <summary>
        /// Renders a data point value as plain text with no format string, in the current culture.
        /// Unlike Format, several types expose raw payload bytes: 1-bit controlled, 3-bit
        /// controlled and status-with-mode give Data[1], and Access joins Data[1] to Data[4] with
        /// underscores. A null or unlisted value gives the empty string.
        /// </summary>
        public static string GetDataPointValueAsString(DataPointValue val)
        {
            string s = string.Empty;
            if (val is DataPoint8BitUnsignedValue)
            {
                s = ((DataPoint8BitUnsignedValue)val).GetBit8UnsignedValue().ToString();
            }
            else if (val is DataPoint8BitSignedValue)
            {
                s = ((DataPoint8BitSignedValue)val).GetBit8SignedValue().ToString();
            }
            else if (val is DataPoint2OctetUnsignedValue)
            {
                s = ((DataPoint2OctetUnsignedValue)val).GetOctet2UnsignedValue().ToString();
            }
            else if (val is DataPoint2OctetSignedValue)
            {
                s = ((DataPoint2OctetSignedValue)val).GetOctet2SignedValue().ToString();
            }
            else if (val is DataPoint2OctetFloatValue)
            {
                s = ((DataPoint2OctetFloatValue)val).GetOctet2FloatValue().ToString();
            }
            else if (val is DataPoint4OctetUnsignedValue)
            {
                s = ((DataPoint4OctetUnsignedValue)val).GetOctet4UnsignedValue().ToString();
            }
            else if (val is DataPoint4OctetSignedValue)
            {
                s = ((DataPoint4OctetSignedValue)val).GetOctet4SignedValue().ToString();
            }
            else if (val is DataPoint4OctetFloatValue)
            {
                s = ((DataPoint4OctetFloatValue)val).GetOctet4FloatValue().ToString();
            }
            else if (val is DataPointByteArrayValue)
            {
                // Byte arrays use ToString here, whereas Format and FormatWithFactor use
                // GetString.
                s = ((DataPointByteArrayValue)val).ToString();
            }            
            else if (val is DataPoint1BitControlledValue)
            {
                s = ((DataPoint1BitControlledValue)val).Data[1].ToString();
            }
            else if (val is DataPointBooleanValue)
            {
                // XmlConvert gives lower-case "true" or "false" regardless of culture.
                s = System.Xml.XmlConvert.ToString(((DataPointBooleanValue)val).GetBoolean());
            }
            else if (val is DataPointAccessValue)
            {
                s = ((DataPointAccessValue)val).Data[1].ToString() + "_" + ((DataPointAccessValue)val).Data[2].ToString() + "_" + ((DataPointAccessValue)val).Data[3].ToString() + "_" + ((DataPointAccessValue)val).Data[4].ToString();
            }
            else if (val is DataPoint3BitControlledValue)
            {
                s = ((DataPoint3BitControlledValue)val).Data[1].ToString();
            }
            else if (val is DataPointStatusWithModeValue)
            {
                s = ((DataPointStatusWithModeValue)val).Data[1].ToString();
            }
            else if (val is DataPoint3x16BitSignedFloatValue)
            {
                // The three float values are joined in the order Comfort, Standby, Economy, each
                // in the current culture, so a culture using a comma decimal separator gives text
                // such as "21,5_19_16".
                s = ((DataPoint3x16BitSignedFloatValue)val).Comfort.GetOctet2FloatValue().ToString() + "_" + ((DataPoint3x16BitSignedFloatValue)val).Standby.GetOctet2FloatValue().ToString() + "_" + ((DataPoint3x16BitSignedFloatValue)val).Economy.GetOctet2FloatValue().ToString();
            }
            else if (val is DataPointStringValue)
            {
                s = ((DataPointStringValue)val).GetString();
            }
            else if (val is DataPointStringExtendedValue)
            {
                s = ((DataPointStringExtendedValue)val).GetString();
            }
            else if (val is DataPointDateValue)
            {
                // Only the date part is kept, in the current culture's short date pattern.
                s = ((DataPointDateValue)val).GetDate().ToShortDateString();
            }
            else if (val is DataPointTimeValue)
            {
                string weekdays = Convert.ToString(((DataPointTimeValue)val).GetDayOfWeek());
                DateTime t = ((DataPointTimeValue)val).GetTime();
                // Time fields are not padded: 08:05:03 gives hour "8", minute "5" and second "3",
                // each after a colon following the weekday text.
                s = weekdays + ":" + t.Hour.ToString() + ":" + t.Minute.ToString() + ":" + t.Second.ToString();
            }
            else if (val is DataPoint8OctetSignedValue)
            {
                s = ((DataPoint8OctetSignedValue)val).GetOctet8SignedValue().ToString();
            }
            else if(val is DataPointPSCValue)
            {
                s = ((DataPointPSCValue)val).GetPSCValue().ToString();
            }
            return s;
        }

        /// <summary>
        /// Reports whether a value is numeric by excluding a fixed list of non-numeric types. Every
        /// other type counts as numeric, including a newly added data point type and a null
        /// argument, so a new non-numeric type must be added to this list. The list includes
        /// DataPointCharacterSetValue, which none of the other methods here name.
        /// </summary>
        public static bool IsNumericDatatype(DataPointValue dpt)
        {
            bool b = ((dpt is DataPointBooleanValue) ||
                      (dpt is DataPoint1BitControlledValue) ||
                      (dpt is DataPoint3BitControlledValue) ||
                      (dpt is DataPointCharacterSetValue) ||
                      (dpt is DataPointStatusWithModeValue) ||
                      (dpt is DataPointTimeValue) ||
                      (dpt is DataPointDateValue) ||
                      (dpt is DataPointAccessValue) ||
                      (dpt is DataPointStringValue) ||
                      (dpt is DataPointStringExtendedValue) ||
                      (dpt is DataPoint3x16BitSignedFloatValue) ||
                      (dpt is DataPointPSCValue)
                      );

            return !b;
        }
    }
}
