using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.TTNv2
{
    /// <summary>
    /// A device of The Things Network (v2 component): its device ID, the device profile whose fields
    /// become data points, the LoRa port downlinks go to and the field values collected for the
    /// next downlink.
    /// </summary>
    [Serializable]
    public class TTNv2Channel : SharedPropertyCandidateEntry, ICloneable
    {
        #region Attributes
        [NonSerialized]
        private Dictionary<string, object> _FieldValues;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public string ProfileId { get; set; } = string.Empty;

        public ushort PortToSendTo { get; set; } = 1;

        [XmlIgnore]
        private Dictionary<string, object> FieldValues
        {
            get { return _FieldValues ?? (_FieldValues = new Dictionary<string, object>()); }
        }
        #endregion Properties

        #region Field values
        /// <summary>
        /// Keeps the value of a profile field (by its path) for the next downlink.
        /// </summary>
        public void SetFieldValue(string path, object value)
        {
            lock (FieldValues)
            {
                FieldValues[path] = value;
            }
        }

        /// <summary>
        /// The kept field values as a JSON object, fields by name (numbers and booleans plain,
        /// everything else as a string).
        /// </summary>
        public string GetFieldValueJsonString()
        {
            StringBuilder json = new StringBuilder("{");
            lock (FieldValues)
            {
                bool first = true;
                foreach (KeyValuePair<string, object> field in FieldValues)
                {
                    if (!first)
                    {
                        json.Append(',');
                    }
                    first = false;
                    json.Append(Quote(field.Key)).Append(':').Append(ToJson(field.Value));
                }
            }
            return json.Append('}').ToString();
        }

        private static string ToJson(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return Quote(value.ToString());
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
        #endregion Field values

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TTNv2Channel other = (TTNv2Channel)isc;
            ID = other.ID;
            Name = other.Name;
            DeviceId = other.DeviceId;
            ProfileId = other.ProfileId;
            PortToSendTo = other.PortToSendTo;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(string), typeof(DataPointValue) };
        }

        public object Clone()
        {
            TTNv2Channel clone = (TTNv2Channel)MemberwiseClone();
            clone._FieldValues = null;
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
