using System;
using Newtonsoft.Json;
using StatusValue = Sydefen.ComponentUtils.HomeConnect.StatusResponse.Value;

namespace Sydefen.ComponentUtils.HomeConnect.SettingsResponse
{
    /// <summary>
    /// Reads and writes the value of a setting as the status response's converter does.
    /// </summary>
    internal class SettingConverter : JsonConverter
    {
        public static readonly SettingConverter Singleton = new SettingConverter();

        public override bool CanConvert(Type t)
        {
            return t == typeof(Value);
        }

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            object read = StatusResponse.ValueConverter.Singleton.ReadJson(reader, typeof(StatusValue), null, serializer);
            StatusValue value = read == null ? new StatusValue() : (StatusValue)read;
            return new Value { Bool = value.Bool, Double = value.Double, String = value.String };
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            Value value = (Value)untypedValue;
            StatusResponse.ValueConverter.Singleton.WriteJson(writer,
                value == null ? (object)null : new StatusValue { Bool = value.Bool, Double = value.Double, String = value.String }, serializer);
        }
    }
}
