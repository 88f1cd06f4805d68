// Stand-in for OpenSource.UPnP: a state variable of a service, its UPnP data type and value conversion.
using System;
using System.Globalization;

namespace OpenSource.UPnP
{
    public class UPnPStateVariable
    {
        public delegate void ModifiedHandler(UPnPStateVariable sender, object NewValue);

        private object _value;

        internal UPnPStateVariable(UPnPService owner, string name, string valueType, bool sendEvent, string defaultValue, string[] allowed,
            string minimum, string maximum, string step)
        {
            OwningService = owner;
            Name = name;
            ValueType = valueType;
            SendEvent = sendEvent;
            AllowedStringValues = allowed;
            DefaultValue = defaultValue == null ? null : FromText(defaultValue, valueType);
            Minimum = minimum == null ? null : FromText(minimum, valueType);
            Maximum = maximum == null ? null : FromText(maximum, valueType);
            Step = step == null ? null : FromText(step, valueType);
            _value = DefaultValue;
        }

        public UPnPService OwningService { get; private set; }
        public string Name { get; private set; }
        /// <summary>The UPnP data type, e.g. "ui4", "string", "boolean".</summary>
        public string ValueType { get; private set; }
        public bool SendEvent { get; private set; }
        public object DefaultValue { get; private set; }
        public string[] AllowedStringValues { get; private set; }
        public object Minimum { get; private set; }
        public object Maximum { get; private set; }
        public object Step { get; private set; }
        /// <summary>The last value known (from an event, or the default).</summary>
        public object Value { get { return _value; } }

        public event ModifiedHandler OnModified;

        internal void SetFromEvent(string text)
        {
            _value = FromText(text, ValueType);
            var h = OnModified;
            if (h != null) h(this, _value);
        }

        public static Type NetType(string upnpType)
        {
            switch ((upnpType ?? "string").ToLowerInvariant())
            {
                case "ui1": return typeof(byte);
                case "ui2": return typeof(ushort);
                case "ui4": return typeof(uint);
                case "i1": return typeof(sbyte);
                case "i2": return typeof(short);
                case "i4": case "int": return typeof(int);
                case "r4": return typeof(float);
                case "r8": case "number": case "float": case "fixed.14.4": return typeof(double);
                case "char": return typeof(char);
                case "boolean": return typeof(bool);
                case "bin.base64": case "bin.hex": return typeof(byte[]);
                case "date": case "datetime": case "datetime.tz": case "time": case "time.tz": return typeof(DateTime);
                case "uri": return typeof(Uri);
                default: return typeof(string);
            }
        }

        internal static object FromText(string text, string upnpType)
        {
            string t = (text ?? "").Trim();
            try
            {
                switch ((upnpType ?? "string").ToLowerInvariant())
                {
                    case "ui1": return byte.Parse(t, CultureInfo.InvariantCulture);
                    case "ui2": return ushort.Parse(t, CultureInfo.InvariantCulture);
                    case "ui4": return uint.Parse(t, CultureInfo.InvariantCulture);
                    case "i1": return sbyte.Parse(t, CultureInfo.InvariantCulture);
                    case "i2": return short.Parse(t, CultureInfo.InvariantCulture);
                    case "i4": case "int": return int.Parse(t, CultureInfo.InvariantCulture);
                    case "r4": return float.Parse(t, CultureInfo.InvariantCulture);
                    case "r8": case "number": case "float": case "fixed.14.4": return double.Parse(t, CultureInfo.InvariantCulture);
                    case "char": return t.Length > 0 ? t[0] : '\0';
                    case "boolean": return t == "1" || t.Equals("true", StringComparison.OrdinalIgnoreCase) || t.Equals("yes", StringComparison.OrdinalIgnoreCase);
                    case "bin.base64": return Convert.FromBase64String(t);
                    case "bin.hex":
                        var bytes = new byte[t.Length / 2];
                        for (int i = 0; i < bytes.Length; i++) bytes[i] = byte.Parse(t.Substring(2 * i, 2), NumberStyles.HexNumber);
                        return bytes;
                    case "date": case "datetime": case "datetime.tz": case "time": case "time.tz":
                        return DateTime.Parse(t, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    case "uri": return new Uri(t, UriKind.RelativeOrAbsolute);
                    default: return text ?? "";
                }
            }
            catch (FormatException)
            {
                return text;
            }
            catch (OverflowException)
            {
                return text;
            }
        }

        internal static string ToText(object value)
        {
            if (value == null) return "";
            if (value is bool) return (bool)value ? "1" : "0";
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            if (value is DateTime) return ((DateTime)value).ToString("s", CultureInfo.InvariantCulture);
            var f = value as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        public override string ToString() { return Name + "=" + Value; }
    }
}
