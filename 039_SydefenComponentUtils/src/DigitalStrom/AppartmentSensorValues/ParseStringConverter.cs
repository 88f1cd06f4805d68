using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.DigitalStrom.AppartmentSensorValues
{
    /// <summary>
    /// Reads a long the server sends as a quoted string and writes it back as a string.
    /// </summary>
    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            string value = serializer.Deserialize<string>(reader);
            long l;
            if (Int64.TryParse(value, out l))
            {
                return l;
            }
            throw new Exception("Cannot unmarshal type long");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            serializer.Serialize(writer, ((long)untypedValue).ToString());
        }
    }
}
