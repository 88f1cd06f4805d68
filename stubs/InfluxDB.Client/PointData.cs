// Stand-in for InfluxDB.Client: PointData, an immutable point (measurement, tags, fields, timestamp) and its
// InfluxDB line protocol (escaping, integer/unsigned/float/string/bool fields, timestamp in the write precision).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using InfluxDB.Client.Api.Domain;

namespace InfluxDB.Client.Writes
{
    public sealed class PointData
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly string _measurement;
        private readonly SortedDictionary<string, string> _tags;
        private readonly SortedDictionary<string, object> _fields;
        private readonly WritePrecision _precision;
        private readonly long? _time;   // in _precision units since the epoch

        private PointData(string measurement, SortedDictionary<string, string> tags, SortedDictionary<string, object> fields, WritePrecision precision, long? time)
        {
            _measurement = measurement;
            _tags = tags;
            _fields = fields;
            _precision = precision;
            _time = time;
        }

        public static PointData Measurement(string measurementName)
        {
            if (string.IsNullOrEmpty(measurementName)) throw new ArgumentException("Expecting a non-empty string for measurement name.");
            return new PointData(measurementName, new SortedDictionary<string, string>(StringComparer.Ordinal),
                new SortedDictionary<string, object>(StringComparer.Ordinal), WritePrecision.Ns, null);
        }

        internal WritePrecision Precision { get { return _precision; } }

        public PointData Tag(string name, string value)
        {
            var tags = new SortedDictionary<string, string>(_tags, StringComparer.Ordinal);
            if (string.IsNullOrEmpty(value)) tags.Remove(name); else tags[name] = value;
            return new PointData(_measurement, tags, _fields, _precision, _time);
        }

        public PointData Field(string name, byte value) { return PutField(name, (long)value); }
        public PointData Field(string name, float value) { return PutField(name, (double)value); }
        public PointData Field(string name, double value) { return PutField(name, value); }
        public PointData Field(string name, decimal value) { return PutField(name, value); }
        public PointData Field(string name, long value) { return PutField(name, value); }
        public PointData Field(string name, ulong value) { return PutField(name, value); }
        public PointData Field(string name, uint value) { return PutField(name, (ulong)value); }
        public PointData Field(string name, string value) { return PutField(name, value); }
        public PointData Field(string name, bool value) { return PutField(name, value); }
        public PointData Field(string name, object value) { return PutField(name, value); }

        private PointData PutField(string name, object value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Expecting a non-empty string for field name.");
            var fields = new SortedDictionary<string, object>(_fields, StringComparer.Ordinal);
            fields[name] = value;
            return new PointData(_measurement, _tags, fields, _precision, _time);
        }

        private PointData Timestamp(long timestamp, WritePrecision timeUnit)
        {
            return new PointData(_measurement, _tags, _fields, timeUnit, timestamp);
        }

        public PointData Timestamp(DateTime timestamp, WritePrecision timeUnit)
        {
            if (timestamp.Kind == DateTimeKind.Local) throw new ArgumentException("Timestamps must be specified as UTC", "timestamp");
            long ticks = (timestamp - Epoch).Ticks;   // DateTimeKind.Unspecified is taken as UTC
            return Timestamp(FromTicks(ticks, timeUnit), timeUnit);
        }

        private static long FromTicks(long ticks, WritePrecision unit)
        {
            switch (unit)
            {
                case WritePrecision.S: return ticks / TimeSpan.TicksPerSecond;
                case WritePrecision.Ms: return ticks / TimeSpan.TicksPerMillisecond;
                case WritePrecision.Us: return ticks / 10;
                default: return ticks * 100;
            }
        }

        /// <summary>The point in line protocol; null when it has no fields.</summary>
        internal string ToLineProtocol()
        {
            var fields = new StringBuilder();
            foreach (KeyValuePair<string, object> f in _fields)
            {
                string value = FieldValue(f.Value);
                if (value == null) continue;
                if (fields.Length > 0) fields.Append(',');
                fields.Append(Escape(f.Key, ",= ")).Append('=').Append(value);
            }
            if (fields.Length == 0) return null;
            var line = new StringBuilder(Escape(_measurement, ", "));
            foreach (KeyValuePair<string, string> t in _tags)
            {
                if (string.IsNullOrEmpty(t.Key) || string.IsNullOrEmpty(t.Value)) continue;
                line.Append(',').Append(Escape(t.Key, ",= ")).Append('=').Append(Escape(t.Value, ",= "));
            }
            line.Append(' ').Append(fields);
            if (_time.HasValue) line.Append(' ').Append(_time.Value.ToString(CultureInfo.InvariantCulture));
            return line.ToString();
        }

        private static string FieldValue(object value)
        {
            if (value == null) return null;
            if (value is double)
            {
                double d = (double)value;
                return double.IsNaN(d) || double.IsInfinity(d) ? null : d.ToString("R", CultureInfo.InvariantCulture);
            }
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            if (value is sbyte || value is short || value is int || value is long || value is byte || value is ushort)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "i";
            if (value is uint || value is ulong) return Convert.ToUInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + "u";
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is IConvertible && !(value is string) && !(value is char) && !(value is DateTime))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            return "\"" + value.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static string Escape(string text, string special)
        {
            var sb = new StringBuilder(text.Length + 8);
            foreach (char c in text)
            {
                if (c == '\n') { sb.Append("\\n"); continue; }
                if (c == '\r') { sb.Append("\\r"); continue; }
                if (c == '\t') { sb.Append("\\t"); continue; }
                if (special.IndexOf(c) >= 0) sb.Append('\\');
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override string ToString() { return ToLineProtocol(); }
    }
}
