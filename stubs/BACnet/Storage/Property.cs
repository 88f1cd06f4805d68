// Stand-in for the BACnet library (System.IO.BACnet.Storage): a property of a stored object. Its values are kept as
// text in the form of their application tag: numbers in invariant culture, booleans True/False, octet strings as
// hex, bit strings as 0/1 digits, dates and times as ISO text, object identifiers as TYPE:instance.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Sydefen.Definitions.BacNet;

namespace System.IO.BACnet.Storage
{
    public class Property
    {
        public BacnetPropertyIds Id { get; set; }

        public BacnetApplicationTags Tag { get; set; }

        public string[] Value { get; set; } = new string[0];

        /// <summary>The values as BacnetValues (a null text: NULL).</summary>
        public IList<BacnetValue> BacnetValue
        {
            get => (Value ?? new string[0]).Select(s => s == null ? new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, null) : DeserializeValue(s, Tag)).ToList();
            set => Value = value.Select(v => v.Value == null ? null : SerializeValue(v, Tag)).ToArray();
        }

        public static BacnetValue DeserializeValue(string value, BacnetApplicationTags type)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            switch (type)
            {
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL:
                    return new BacnetValue(type, null);
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN:
                    return new BacnetValue(type, value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT:
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED:
                    return new BacnetValue(type, uint.Parse(value, ci));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT:
                    return new BacnetValue(type, int.Parse(value, ci));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL:
                    return new BacnetValue(type, float.Parse(value, ci));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE:
                    return new BacnetValue(type, double.Parse(value, ci));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING:
                    return new BacnetValue(type, Enumerable.Range(0, value.Length / 2).Select(i => Convert.ToByte(value.Substring(i * 2, 2), 16)).ToArray());
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING:
                    BacnetBitString bits = new BacnetBitString();
                    for (int i = 0; i < value.Length; i++)
                        bits.SetBit(i, value[i] == '1');
                    return new BacnetValue(type, bits);
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE:
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME:
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATETIME:
                    if (TimeSpan.TryParse(value, ci, out TimeSpan t) && type == BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME)
                        return new BacnetValue(type, new DateTime(1, 1, 1) + t);
                    return new BacnetValue(type, DateTime.Parse(value, ci));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID:
                    string[] parts = value.Split(':');
                    BacnetObjectTypes objectType = (BacnetObjectTypes)Enum.Parse(typeof(BacnetObjectTypes), parts[0]);
                    return new BacnetValue(type, new BacnetObjectId(objectType, uint.Parse(parts[1], ci)));
                default:
                    return new BacnetValue(type, value);
            }
        }

        public static string SerializeValue(BacnetValue value, BacnetApplicationTags type)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            switch (value.Value)
            {
                case null: return null;
                case byte[] octets: return string.Concat(octets.Select(b => b.ToString("X2")));
                case BacnetBitString bits: return bits.ToString();
                case BacnetObjectId id: return id.type + ":" + id.instance;
                case DateTime dt:
                    return type == BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME ? dt.TimeOfDay.ToString("c", ci)
                        : type == BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE ? dt.ToString("yyyy-MM-dd", ci) : dt.ToString("s", ci);
                case IFormattable f: return f.ToString(null, ci);
                default: return value.Value.ToString();
            }
        }
    }
}
