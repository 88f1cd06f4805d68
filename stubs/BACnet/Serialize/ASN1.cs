// Stand-in for the BACnet library (System.IO.BACnet.Serialize): the BACnet tag encoding of ASHRAE 135 clause 20.2
// (application and context tags, opening and closing tags, extended tag numbers and lengths) and the application
// values: null, boolean, unsigned, signed, real, double, octet string, character string (UTF-8), bit string,
// enumerated, date, time and object identifier. Written from the callers, not from the library.
using System.Collections.Generic;
using System.Text;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet.Serialize
{
    public static class ASN1
    {
        #region tags
        public static void encode_tag(EncodeBuffer buffer, byte tagNumber, bool contextSpecific, uint lenValueType)
        {
            byte first = (byte)(contextSpecific ? 0x08 : 0);
            int start = buffer.offset;
            buffer.Add(0);
            if (tagNumber <= 14)
                first |= (byte)(tagNumber << 4);
            else
            {
                first |= 0xF0;
                buffer.Add(tagNumber);
            }
            if (lenValueType <= 4)
                first |= (byte)lenValueType;
            else
            {
                first |= 5;
                if (lenValueType <= 253)
                    buffer.Add((byte)lenValueType);
                else if (lenValueType <= 65535)
                {
                    buffer.Add(254);
                    buffer.Add((byte)(lenValueType >> 8));
                    buffer.Add((byte)lenValueType);
                }
                else
                {
                    buffer.Add(255);
                    for (int s = 24; s >= 0; s -= 8)
                        buffer.Add((byte)(lenValueType >> s));
                }
            }
            buffer.buffer[start] = first;
        }

        public static void encode_opening_tag(EncodeBuffer buffer, byte tagNumber)
        {
            if (tagNumber <= 14)
                buffer.Add((byte)((tagNumber << 4) | 0x0E));
            else
            {
                buffer.Add(0xFE);
                buffer.Add(tagNumber);
            }
        }

        public static void encode_closing_tag(EncodeBuffer buffer, byte tagNumber)
        {
            if (tagNumber <= 14)
                buffer.Add((byte)((tagNumber << 4) | 0x0F));
            else
            {
                buffer.Add(0xFF);
                buffer.Add(tagNumber);
            }
        }

        public static bool IS_EXTENDED_TAG_NUMBER(byte b) => (b & 0xF0) == 0xF0;
        public static bool IS_CONTEXT_SPECIFIC(byte b) => (b & 0x08) == 0x08;
        public static bool IS_OPENING_TAG(byte b) => (b & 0x07) == 6;
        public static bool IS_CLOSING_TAG(byte b) => (b & 0x07) == 7;

        /// <summary>Reads the tag number at pos; returns the bytes it takes.</summary>
        public static int decode_tag_number(byte[] buffer, int pos, out byte tagNumber)
        {
            if (IS_EXTENDED_TAG_NUMBER(buffer[pos]))
            {
                tagNumber = buffer[pos + 1];
                return 2;
            }
            tagNumber = (byte)(buffer[pos] >> 4);
            return 1;
        }

        /// <summary>Reads the tag number and its length/value/type field; returns the bytes they take.</summary>
        public static int decode_tag_number_and_value(byte[] buffer, int pos, out byte tagNumber, out uint lenValue)
        {
            int len = decode_tag_number(buffer, pos, out tagNumber);
            byte lvt = (byte)(buffer[pos] & 0x07);
            if (lvt == 5)
            {
                byte b = buffer[pos + len++];
                if (b == 254)
                {
                    lenValue = (uint)((buffer[pos + len] << 8) | buffer[pos + len + 1]);
                    len += 2;
                }
                else if (b == 255)
                {
                    lenValue = (uint)((buffer[pos + len] << 24) | (buffer[pos + len + 1] << 16) | (buffer[pos + len + 2] << 8) | buffer[pos + len + 3]);
                    len += 4;
                }
                else
                    lenValue = b;
            }
            else if (lvt == 6 || lvt == 7)
                lenValue = 0;
            else
                lenValue = lvt;
            return len;
        }

        /// <summary>Whether at pos stands the context tag tagNumber (not an opening or closing tag).</summary>
        public static bool decode_is_context_tag(byte[] buffer, int pos, byte tagNumber)
        {
            decode_tag_number(buffer, pos, out byte t);
            return IS_CONTEXT_SPECIFIC(buffer[pos]) && !IS_OPENING_TAG(buffer[pos]) && !IS_CLOSING_TAG(buffer[pos]) && t == tagNumber;
        }

        public static bool decode_is_opening_tag_number(byte[] buffer, int pos, byte tagNumber)
        {
            decode_tag_number(buffer, pos, out byte t);
            return IS_OPENING_TAG(buffer[pos]) && t == tagNumber;
        }

        public static bool decode_is_closing_tag_number(byte[] buffer, int pos, byte tagNumber)
        {
            decode_tag_number(buffer, pos, out byte t);
            return IS_CLOSING_TAG(buffer[pos]) && t == tagNumber;
        }
        #endregion

        #region primitive contents
        static byte[] UnsignedBytes(uint value)
        {
            if (value < 0x100) return new[] { (byte)value };
            if (value < 0x10000) return new[] { (byte)(value >> 8), (byte)value };
            if (value < 0x1000000) return new[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static byte[] SignedBytes(int value)
        {
            if (value >= -128 && value < 128) return new[] { (byte)value };
            if (value >= -32768 && value < 32768) return new[] { (byte)(value >> 8), (byte)value };
            if (value >= -8388608 && value < 8388608) return new[] { (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        public static uint decode_unsigned(byte[] buffer, int pos, uint len)
        {
            uint v = 0;
            for (int i = 0; i < len; i++)
                v = (v << 8) | buffer[pos + i];
            return v;
        }

        public static int decode_signed(byte[] buffer, int pos, uint len)
        {
            if (len == 0) return 0;
            int v = (sbyte)buffer[pos];
            for (int i = 1; i < len; i++)
                v = (v << 8) | buffer[pos + i];
            return v;
        }

        static byte[] BigEndian(byte[] b)
        {
            if (BitConverter.IsLittleEndian)
                Array.Reverse(b);
            return b;
        }

        static void AddContents(EncodeBuffer buffer, byte tagNumber, bool context, byte[] contents)
        {
            encode_tag(buffer, tagNumber, context, (uint)contents.Length);
            buffer.Add(contents, contents.Length);
        }

        static byte[] DateBytes(DateTime value)
        {
            if (value.Ticks == 0)
                return new byte[] { 0xFF, 0xFF, 0xFF, 0xFF };
            int wday = value.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)value.DayOfWeek;
            return new[] { (byte)(value.Year - 1900), (byte)value.Month, (byte)value.Day, (byte)wday };
        }

        static byte[] TimeBytes(DateTime value) =>
            new[] { (byte)value.Hour, (byte)value.Minute, (byte)value.Second, (byte)(value.Millisecond / 10) };

        public static DateTime decode_date(byte[] buffer, int pos)
        {
            int year = buffer[pos], month = buffer[pos + 1], day = buffer[pos + 2];
            if (year == 0xFF && month == 0xFF && day == 0xFF)
                return new DateTime(0);
            if (year == 0xFF || month > 12 || day > 31 || month == 0 || day == 0)
                return new DateTime(0);
            return new DateTime(year + 1900, month, Math.Min(day, DateTime.DaysInMonth(year + 1900, month)));
        }

        public static DateTime decode_time(byte[] buffer, int pos)
        {
            int h = buffer[pos] == 0xFF ? 0 : buffer[pos], m = buffer[pos + 1] == 0xFF ? 0 : buffer[pos + 1];
            int s = buffer[pos + 2] == 0xFF ? 0 : buffer[pos + 2], c = buffer[pos + 3] == 0xFF ? 0 : buffer[pos + 3];
            return new DateTime(1, 1, 1, h, m, s, c * 10);
        }
        #endregion

        #region application and context values
        public static void encode_application_null(EncodeBuffer buffer) => encode_tag(buffer, 0, false, 0);
        public static void encode_application_boolean(EncodeBuffer buffer, bool value) => encode_tag(buffer, 1, false, value ? 1u : 0u);
        public static void encode_application_unsigned(EncodeBuffer buffer, uint value) => AddContents(buffer, 2, false, UnsignedBytes(value));
        public static void encode_application_signed(EncodeBuffer buffer, int value) => AddContents(buffer, 3, false, SignedBytes(value));
        public static void encode_application_real(EncodeBuffer buffer, float value) => AddContents(buffer, 4, false, BigEndian(BitConverter.GetBytes(value)));
        public static void encode_application_double(EncodeBuffer buffer, double value) => AddContents(buffer, 5, false, BigEndian(BitConverter.GetBytes(value)));
        public static void encode_application_octet_string(EncodeBuffer buffer, byte[] value) => AddContents(buffer, 6, false, value ?? new byte[0]);
        public static void encode_application_enumerated(EncodeBuffer buffer, uint value) => AddContents(buffer, 9, false, UnsignedBytes(value));
        public static void encode_application_date(EncodeBuffer buffer, DateTime value) => AddContents(buffer, 10, false, DateBytes(value));
        public static void encode_application_time(EncodeBuffer buffer, DateTime value) => AddContents(buffer, 11, false, TimeBytes(value));
        public static void encode_application_object_id(EncodeBuffer buffer, BacnetObjectTypes type, uint instance) =>
            AddContents(buffer, 12, false, ObjectIdBytes(type, instance));

        public static void encode_application_character_string(EncodeBuffer buffer, string value)
        {
            byte[] text = Encoding.UTF8.GetBytes(value ?? "");
            byte[] contents = new byte[text.Length + 1];
            Array.Copy(text, 0, contents, 1, text.Length);
            AddContents(buffer, 7, false, contents);
        }

        public static void encode_application_bitstring(EncodeBuffer buffer, BacnetBitString value) => AddContents(buffer, 8, false, BitStringBytes(value));

        public static void encode_context_unsigned(EncodeBuffer buffer, byte tagNumber, uint value) => AddContents(buffer, tagNumber, true, UnsignedBytes(value));
        public static void encode_context_signed(EncodeBuffer buffer, byte tagNumber, int value) => AddContents(buffer, tagNumber, true, SignedBytes(value));
        public static void encode_context_enumerated(EncodeBuffer buffer, byte tagNumber, uint value) => AddContents(buffer, tagNumber, true, UnsignedBytes(value));
        public static void encode_context_boolean(EncodeBuffer buffer, byte tagNumber, bool value) => AddContents(buffer, tagNumber, true, new[] { (byte)(value ? 1 : 0) });
        public static void encode_context_object_id(EncodeBuffer buffer, byte tagNumber, BacnetObjectTypes type, uint instance) =>
            AddContents(buffer, tagNumber, true, ObjectIdBytes(type, instance));
        public static void encode_context_character_string(EncodeBuffer buffer, byte tagNumber, string value)
        {
            byte[] text = Encoding.UTF8.GetBytes(value ?? "");
            byte[] contents = new byte[text.Length + 1];
            Array.Copy(text, 0, contents, 1, text.Length);
            AddContents(buffer, tagNumber, true, contents);
        }

        static byte[] ObjectIdBytes(BacnetObjectTypes type, uint instance) => BigEndian(BitConverter.GetBytes(((uint)type << 22) | (instance & 0x3FFFFF)));

        static byte[] BitStringBytes(BacnetBitString value)
        {
            int count = value?.Bits.Count ?? 0;
            byte[] contents = new byte[1 + (count + 7) / 8];
            contents[0] = (byte)((8 - count % 8) % 8);
            for (int i = 0; i < count; i++)
                if (value.Bits[i])
                    contents[1 + i / 8] |= (byte)(0x80 >> (i % 8));
            return contents;
        }

        /// <summary>Writes one value with its application tag (DATETIME as a date followed by a time).</summary>
        public static void bacapp_encode_application_data(EncodeBuffer buffer, BacnetValue value)
        {
            object v = value.Value;
            switch (value.Tag)
            {
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL: encode_application_null(buffer); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN: encode_application_boolean(buffer, Convert.ToBoolean(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT: encode_application_unsigned(buffer, Convert.ToUInt32(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT: encode_application_signed(buffer, Convert.ToInt32(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL: encode_application_real(buffer, Convert.ToSingle(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE: encode_application_double(buffer, Convert.ToDouble(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING: encode_application_octet_string(buffer, (byte[])v); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING: encode_application_character_string(buffer, Convert.ToString(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING: encode_application_bitstring(buffer, (BacnetBitString)v); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED: encode_application_enumerated(buffer, Convert.ToUInt32(v)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE: encode_application_date(buffer, (DateTime)v); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME: encode_application_time(buffer, (DateTime)v); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID:
                    BacnetObjectId id = (BacnetObjectId)v;
                    encode_application_object_id(buffer, id.type, id.instance);
                    break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME:
                    encode_application_date(buffer, (DateTime)v);
                    encode_application_time(buffer, (DateTime)v);
                    break;
                default:
                    throw new NotSupportedException("BACnet stand-in: no encoding for " + value.Tag);
            }
        }

        /// <summary>Reads the contents (len bytes at pos) of an application value of the given tag; returns len.</summary>
        public static int bacapp_decode_data(byte[] buffer, int pos, int maxPos, BacnetApplicationTags tag, uint len, out BacnetValue value)
        {
            object v;
            switch (tag)
            {
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL: v = null; len = 0; break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN: v = len > 0; value = new BacnetValue(tag, v); return 0;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT: v = decode_unsigned(buffer, pos, len); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT: v = decode_signed(buffer, pos, len); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL:
                    v = BitConverter.ToSingle(BigEndian(new[] { buffer[pos], buffer[pos + 1], buffer[pos + 2], buffer[pos + 3] }), 0); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE:
                    byte[] d = new byte[8];
                    Array.Copy(buffer, pos, d, 0, 8);
                    v = BitConverter.ToDouble(BigEndian(d), 0); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING:
                    byte[] o = new byte[len];
                    Array.Copy(buffer, pos, o, 0, len);
                    v = o; break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING:
                    v = len == 0 ? "" : (buffer[pos] == 0 ? Encoding.UTF8.GetString(buffer, pos + 1, (int)len - 1) : Encoding.GetEncoding(28591).GetString(buffer, pos + 1, (int)len - 1)); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING:
                    BacnetBitString bits = new BacnetBitString();
                    int count = ((int)len - 1) * 8 - (len > 0 ? buffer[pos] : 0);
                    for (int i = 0; i < count; i++)
                        bits.SetBit(i, (buffer[pos + 1 + i / 8] & (0x80 >> (i % 8))) != 0);
                    v = bits; break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED: v = decode_unsigned(buffer, pos, len); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE: v = decode_date(buffer, pos); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME: v = decode_time(buffer, pos); break;
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID:
                    uint raw = decode_unsigned(buffer, pos, 4);
                    v = new BacnetObjectId((BacnetObjectTypes)(raw >> 22), raw & 0x3FFFFF); break;
                default:
                    v = null; break;
            }
            value = new BacnetValue(tag, v);
            return (int)len;
        }

        /// <summary>Reads one application-tagged value at pos; returns the bytes taken (tag and contents).</summary>
        public static int decode_application_value(byte[] buffer, int pos, int maxPos, out BacnetValue value)
        {
            int len = decode_tag_number_and_value(buffer, pos, out byte tag, out uint lenValue);
            len += bacapp_decode_data(buffer, pos + len, maxPos, (BacnetApplicationTags)tag, lenValue, out value);
            return len;
        }

        /// <summary>Reads the values up to the closing tag tagNumber (pos stands after the opening tag); a context
        /// tagged or constructed value is kept as its raw bytes. Returns the bytes read without the closing tag.</summary>
        public static int decode_values_until_closing(byte[] buffer, int pos, int maxPos, byte tagNumber, List<BacnetValue> values)
        {
            int start = pos;
            while (pos < maxPos && !decode_is_closing_tag_number(buffer, pos, tagNumber))
            {
                if (!IS_CONTEXT_SPECIFIC(buffer[pos]))
                {
                    pos += decode_application_value(buffer, pos, maxPos, out BacnetValue v);
                    values.Add(v);
                }
                else
                {
                    int s = pos;
                    pos = skip_element(buffer, pos);
                    byte[] raw = new byte[pos - s];
                    Array.Copy(buffer, s, raw, 0, raw.Length);
                    values.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING, raw));
                }
            }
            return pos - start;
        }

        /// <summary>The position after the element at pos (a primitive, or a constructed one up to its closing tag).</summary>
        public static int skip_element(byte[] buffer, int pos)
        {
            int len = decode_tag_number_and_value(buffer, pos, out byte tag, out uint lenValue);
            if (IS_OPENING_TAG(buffer[pos]) && IS_CONTEXT_SPECIFIC(buffer[pos]))
            {
                pos += len;
                while (!decode_is_closing_tag_number(buffer, pos, tag))
                    pos = skip_element(buffer, pos);
                return pos + decode_tag_number(buffer, pos, out _);
            }
            if (!IS_CONTEXT_SPECIFIC(buffer[pos]) && tag == 1)
                return pos + len;
            return pos + len + (int)lenValue;
        }
        #endregion
    }
}
