/*
 * EncodeValue turns a data point value into an MQTT payload, choosing the format from the
 * channel's coding type. Numeric values go through SydefenValueConverter, are divided by
 * channel.Factor, and become either invariant text (JSON variants) or BitConverter bytes (Binary
 * variants). Boolean, string, byte-array and a JSON downlink wrapper have their own branches.
 * After the switch, any branch that left raw empty but produced text gets the UTF-8 bytes of that
 * text as raw.
 */
using System;
using System.Globalization;
using System.Text;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttClient;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentUtils.Mqtt
{
    public static class Helper
    {
        /// <summary>
        /// Both outputs start as the defaults here, so a coding type not matched by the switch
        /// yields value.ToString() as text and, through the final fallback, its UTF-8 bytes. A null
        /// value throws at the first ToString call before any case runs.
        /// </summary>
        public static void EncodeValue(MqttClientChannel channel, Object value, out byte[] raw, out string valueString)
        {
            valueString = value.ToString();
            raw = new byte[0];

            //Die Werte können vom Typ byte[], bool, int, uint, float oder string und deren Varianten wie short, ulong sein
            switch (channel.CodingType)
            {
                case CodingTypes.FloatJSON:
                case CodingTypes.FloatBinary:
                    float pFloat = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // Dividing by Factor scales the value down before encoding, for example 235
                    // with Factor 10 becomes 23.5.
                    pFloat = (float)(pFloat / channel.Factor);

                    if (channel.CodingType == CodingTypes.FloatJSON)
                    {
                        // ToString uses the invariant culture, so the decimal separator is always
                        // a dot.
                        valueString = pFloat.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // BitConverter gives 4 bytes in the machine's byte order (see
                        // BitConverter.IsLittleEndian), and valueString keeps the default text.
                        raw = BitConverter.GetBytes(pFloat);
                    }


                    break;

                case CodingTypes.DoubleJSON:
                case CodingTypes.DoubleBinary:
                    double pDouble = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    pDouble = (double)(pDouble / channel.Factor);

                    if (channel.CodingType == CodingTypes.DoubleJSON)
                    {
                        valueString = pDouble.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        raw = BitConverter.GetBytes(pDouble);
                    }

                    break;

                case CodingTypes.UIntJSON:
                case CodingTypes.UIntBinary:
                    // Convert.ToUInt32 throws OverflowException for a negative number.
                    uint pUInt = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    // The cast drops any fraction, for example 235 with Factor 10 gives 23, not
                    // 23.5; the int, long and byte cases below behave the same.
                    pUInt = (uint)(pUInt / channel.Factor);

                    if (channel.CodingType == CodingTypes.UIntJSON)
                    {
                        valueString = pUInt.ToString();
                    }
                    else
                    {
                        raw = BitConverter.GetBytes(pUInt);
                    }


                    break;

                case CodingTypes.ULongJSON:
                case CodingTypes.ULongBinary:
                    ulong pULong = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    pULong = (ulong)(pULong / channel.Factor);

                    if (channel.CodingType == CodingTypes.ULongJSON)
                    {
                        valueString = pULong.ToString();
                    }
                    else
                    {
                        raw = BitConverter.GetBytes(pULong);
                    }


                    break;

                case CodingTypes.IntJSON:
                case CodingTypes.IntBinary:
                    int pInt = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    pInt = (int)(pInt / channel.Factor);

                    if (channel.CodingType == CodingTypes.IntJSON)
                    {
                        valueString = pInt.ToString();
                    }
                    else
                    {
                        raw = BitConverter.GetBytes(pInt);
                    }


                    break;

                case CodingTypes.LongJSON:
                case CodingTypes.LongBinary:
                    long pLong = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    pLong = (long)(pLong / channel.Factor);

                    if (channel.CodingType == CodingTypes.LongJSON)
                    {
                        valueString = pLong.ToString();
                    }
                    else
                    {
                        raw = BitConverter.GetBytes(pLong);
                    }


                    break;

                case CodingTypes.ByteJSON:
                case CodingTypes.ByteBinary:
                    // Convert.ToByte throws OverflowException for values outside 0 to 255.
                    byte pByte = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    pByte = (byte)(pByte / channel.Factor);

                    if (channel.CodingType == CodingTypes.ByteJSON)
                    {
                        valueString = pByte.ToString();
                    }
                    else
                    {
                        raw = new byte[] { pByte };
                    }


                    break;

                case CodingTypes.BooleanBinary:
                    bool pBool = Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value));
                    // BitConverter turns a bool into one byte, 1 or 0.
                    raw = BitConverter.GetBytes(pBool);

                    break;

                case CodingTypes.BooleanString:
                    if (Convert.ToBoolean(SydefenValueConverter.ConvertToBoolean(value)))
                    {
                        // The fallback true.ToString() is "True" with a capital letter; the same
                        // holds for "False" below.
                        valueString = string.IsNullOrEmpty(channel.TrueString) ? true.ToString() : channel.TrueString;
                    }
                    else
                    {
                        valueString = string.IsNullOrEmpty(channel.FalseString) ? false.ToString() : channel.FalseString;
                    }
                    break;

                case CodingTypes.STringUTF8:
                case CodingTypes.StringJSON:
                    // raw is left empty here, so the fallback after the switch encodes this text
                    // as UTF-8.
                    valueString = value.ToString();                    

                    break;

                case CodingTypes.ByteArray:
                    // The cast throws InvalidCastException for any other value type. The first
                    // byte of Data is skipped, for example Data {7, 1, 2} gives raw {1, 2}; empty
                    // Data makes the array length -1 and throws.
                    var pArray = (DataPointByteArrayValue)value;
                    raw = new byte[pArray.Data.Length - 1];
                    Array.Copy(pArray.Data, 1, raw, 0, pArray.Data.Length - 1);
                    // Clearing the text keeps the fallback below from replacing raw; with one-byte
                    // Data both outputs end up empty.
                    valueString = "";

                    break;

                case CodingTypes.TheThingsNetworkDownlinkJson:
                    // The value's text is inserted unquoted as payload_fields, so it must already
                    // be a JSON object; port is fixed at 1 and confirmed at false.
                    valueString = "{\"port\":" + 1.ToString() + ", \"confirmed\":false, \"payload_fields\":" + value.ToString() + "}";

                    break;
            }

            // Text-based branches leave raw empty, so this gives them a byte payload; Binary
            // branches have already filled raw and are skipped.
            if(raw.Length == 0 && !string.IsNullOrEmpty(valueString))
            {
                raw = Encoding.UTF8.GetBytes(valueString);
            }
        }
    }
}
