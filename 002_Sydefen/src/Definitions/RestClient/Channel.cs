using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.RestClient
{
    /// <summary>
    /// One endpoint of the REST client: its path below the API address, the request method and
    /// body format, an optional polling interval (seconds), and the device profiles of its request
    /// parameters and of its response. The values of the parameter fields (named by their profile
    /// path, "parent#field", "list[0]#field") are kept here and sent as a JSON body.
    /// </summary>
    [Serializable]
    public class Channel : SharedPropertyCandidateEntry, ICloneable
    {
        [NonSerialized]
        private Dictionary<string, object> _FieldValues;

        public int ID { get; set; }

        public string Endpoint { get; set; } = string.Empty;

        public WebRequestTypes WebRequestType { get; set; } = WebRequestTypes.Get;

        public QueryFormat QueryFormat { get; set; } = QueryFormat.JSON;

        /// <summary>
        /// Seconds between two requests; 0 sends only when triggered.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// ProfileId of the request parameters' device profile, empty for none.
        /// </summary>
        public string ParameterProfile { get; set; } = string.Empty;

        /// <summary>
        /// ProfileId of the response's device profile, empty for none.
        /// </summary>
        public string ResultProfile { get; set; } = string.Empty;

        /// <summary>
        /// When the endpoint was last polled (run time only).
        /// </summary>
        [XmlIgnore]
        public DateTime LasetRequestTimestamp { get; set; } = DateTime.MinValue;

        private Dictionary<string, object> FieldValues
        {
            get { return _FieldValues ?? (_FieldValues = new Dictionary<string, object>()); }
        }

        public void SetFieldValue(string name, object value)
        {
            lock (FieldValues)
            {
                FieldValues[name] = value;
            }
        }

        /// <summary>
        /// True when every named field has a value (no names: true).
        /// </summary>
        public bool AllFieldValuesSet(List<string> names)
        {
            if (names == null)
            {
                return true;
            }
            lock (FieldValues)
            {
                foreach (string name in names)
                {
                    object value;
                    if (!FieldValues.TryGetValue(name, out value) || value == null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The field values as a JSON object: "#" in a name opens a nested object, "[n]" an array.
        /// </summary>
        public string GetFieldValueJsonString()
        {
            SortedDictionary<string, object> root = new SortedDictionary<string, object>(StringComparer.Ordinal);
            lock (FieldValues)
            {
                foreach (KeyValuePair<string, object> field in FieldValues)
                {
                    Insert(root, field.Key.Split('#'), 0, field.Value);
                }
            }
            StringBuilder json = new StringBuilder();
            Write(json, root);
            return json.ToString();
        }

        private static void Insert(SortedDictionary<string, object> node, string[] path, int index, object value)
        {
            string part = path[index];
            int element = -1;
            int bracket = part.IndexOf('[');
            if (bracket > 0 && part.EndsWith("]"))
            {
                element = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2), CultureInfo.InvariantCulture);
                part = part.Substring(0, bracket);
            }
            bool last = index == path.Length - 1;

            if (element < 0)
            {
                if (last)
                {
                    node[part] = value;
                    return;
                }
                object child;
                if (!node.TryGetValue(part, out child) || !(child is SortedDictionary<string, object>))
                {
                    child = new SortedDictionary<string, object>(StringComparer.Ordinal);
                    node[part] = child;
                }
                Insert((SortedDictionary<string, object>)child, path, index + 1, value);
                return;
            }

            object listObject;
            if (!node.TryGetValue(part, out listObject) || !(listObject is List<object>))
            {
                listObject = new List<object>();
                node[part] = listObject;
            }
            List<object> list = (List<object>)listObject;
            while (list.Count <= element)
            {
                list.Add(last ? null : new SortedDictionary<string, object>(StringComparer.Ordinal));
            }
            if (last)
            {
                list[element] = value;
            }
            else
            {
                Insert((SortedDictionary<string, object>)list[element], path, index + 1, value);
            }
        }

        private static void Write(StringBuilder json, object value)
        {
            if (value is DataPointValue)
            {
                value = ToPlainValue((DataPointValue)value);
            }
            if (value == null)
            {
                json.Append("null");
            }
            else if (value is SortedDictionary<string, object>)
            {
                json.Append('{');
                bool first = true;
                foreach (KeyValuePair<string, object> entry in (SortedDictionary<string, object>)value)
                {
                    if (!first)
                    {
                        json.Append(',');
                    }
                    first = false;
                    WriteString(json, entry.Key);
                    json.Append(':');
                    Write(json, entry.Value);
                }
                json.Append('}');
            }
            else if (value is System.Collections.IList && !(value is string))
            {
                json.Append('[');
                bool first = true;
                foreach (object item in (System.Collections.IList)value)
                {
                    if (!first)
                    {
                        json.Append(',');
                    }
                    first = false;
                    Write(json, item);
                }
                json.Append(']');
            }
            else if (value is bool)
            {
                json.Append((bool)value ? "true" : "false");
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                json.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is DateTime)
            {
                WriteString(json, ((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            }
            else
            {
                WriteString(json, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The value of a data point as JSON takes it: a boolean, a text, else a number (the text
        /// form for values that have none).
        /// </summary>
        private static object ToPlainValue(DataPointValue value)
        {
            if (value is DataPointBooleanValue)
            {
                return value.ToBoolean(CultureInfo.InvariantCulture);
            }
            if (value is DataPointStringValue)
            {
                return ((DataPointStringValue)value).GetString();
            }
            if (value is DataPointStringExtendedValue)
            {
                return ((DataPointStringExtendedValue)value).GetString();
            }
            try
            {
                return value.ToDouble(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value.ToStringNonLocalized();
            }
        }

        private static void WriteString(StringBuilder json, string text)
        {
            json.Append('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': json.Append("\\\""); break;
                    case '\\': json.Append("\\\\"); break;
                    case '\n': json.Append("\\n"); break;
                    case '\r': json.Append("\\r"); break;
                    case '\t': json.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            json.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            json.Append(c);
                        }
                        break;
                }
            }
            json.Append('"');
        }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        /// <summary>
        /// A copy of the endpoint's settings and ID (the field values are not copied).
        /// </summary>
        public object Clone()
        {
            Channel copy = new Channel();
            copy.CopyFrom(this);
            copy.SPID = SPID;
            return copy;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            Channel other = (Channel)isc;
            ID = other.ID;
            Name = other.Name;
            Endpoint = other.Endpoint;
            WebRequestType = other.WebRequestType;
            QueryFormat = other.QueryFormat;
            Interval = other.Interval;
            ParameterProfile = other.ParameterProfile;
            ResultProfile = other.ResultProfile;
        }

        /// <summary>
        /// The channel's trigger input (its other shared properties are made from its profiles).
        /// </summary>
        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
