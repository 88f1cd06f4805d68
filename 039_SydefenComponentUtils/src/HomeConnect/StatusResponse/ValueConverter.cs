using System;
using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.HomeConnect.StatusResponse
{
    /// <summary>
    /// Reads and writes the value of a key, which the service gives as a boolean, a number or a
    /// text; null stays null.
    /// </summary>
    internal class ValueConverter : JsonConverter
    {
        public static readonly ValueConverter Singleton = new ValueConverter();

        public override bool CanConvert(Type t)
        {
            return t == typeof(Value) || t == typeof(Value?);
        }

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Boolean:
                    return new Value { Bool = (bool)reader.Value };
                case JsonToken.Integer:
                case JsonToken.Float:
                    return new Value { Double = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture) };
                case JsonToken.String:
                case JsonToken.Date:
                    return new Value { String = Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture) };
                case JsonToken.Null:
                    return t == typeof(Value) ? (object)new Value() : null;
            }
            serializer.Deserialize(reader);
            return t == typeof(Value) ? (object)new Value() : null;
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                writer.WriteNull();
                return;
            }
            Value value = (Value)untypedValue;
            if (value.Bool != null)
            {
                writer.WriteValue(value.Bool.Value);
            }
            else if (value.Double != null)
            {
                writer.WriteValue(value.Double.Value);
            }
            else if (value.String != null)
            {
                writer.WriteValue(value.String);
            }
            else
            {
                writer.WriteNull();
            }
        }
    }
}
