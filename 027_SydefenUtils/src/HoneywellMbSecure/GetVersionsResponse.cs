/*
 * Maps the panel's version reply to typed objects with Json.NET. Several numeric fields arrive as
 * JSON strings; they are read into long values and written back as strings. FromJson and ToJson
 * share Converter.Settings, so both directions treat dates and metadata the same way.
 */
using Newtonsoft.Json;
using System;

namespace Sydefen.Utils.HoneywellMbSecure
{
  public class GetVersionsResponse
  {
    [JsonProperty("bootloaderVer")]
    public string BootloaderVer { get; set; }

    [JsonProperty("executableVer")]
    public ExecutableVer ExecutableVer { get; set; }

    [JsonProperty("configVer")]
    public ConfigVer ConfigVer { get; set; }

    /// <summary>
    /// Throws through ParseStringConverter if compatibleExe, changeCounter or panelState holds a
    /// string that is not a whole number.
    /// </summary>
    public static GetVersionsResponse FromJson(string json) => JsonConvert.DeserializeObject<GetVersionsResponse>(json, Converter.Settings);
  }

  public class ConfigVer
  {
    [JsonProperty("configurationId")]
    public string ConfigurationId { get; set; }

    [JsonProperty("timeStamp")]
    public string TimeStamp { get; set; }

    [JsonProperty("compatibleExe")]
    [JsonConverter(typeof(ParseStringConverter))]
    public long CompatibleExe { get; set; }

    [JsonProperty("extensions")]
    public Extensions Extensions { get; set; }
  }

  public class Extensions
  {
    [JsonProperty("changeCounter")]
    [JsonConverter(typeof(ParseStringConverter))]
    public long ChangeCounter { get; set; }

    [JsonProperty("panelState")]
    [JsonConverter(typeof(ParseStringConverter))]
    public long PanelState { get; set; }

    [JsonProperty("remoteClient")]
    public long RemoteClient { get; set; }
  }

  public class ExecutableVer
  {
    [JsonProperty("majorVersion")]
    public string MajorVersion { get; set; }
  }

  public static class Serialize
  {
    public static string ToJson(this GetVersionsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
  }

  internal static class Converter
  {
    /// <summary>
    /// Ignore turns off special reading of $id, $type and similar metadata properties.
    /// DateParseHandling.None keeps date-like text such as timeStamp as a plain string instead of a
    /// DateTime.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
      MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
      DateParseHandling = DateParseHandling.None,
      Converters =
        {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal },
            },
    };
  }
  internal class ParseStringConverter : JsonConverter
  {
    public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);
    /// <summary>
    /// Reads the token as a string and parses it, so "42" becomes 42L. A JSON null yields null.
    /// Text like "4a", or a number outside long's range, makes TryParse fail and raises an
    /// exception.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType == JsonToken.Null) return null;
      var value = serializer.Deserialize<string>(reader);
      long l;
      if (Int64.TryParse(value, out l))
      {
        return l;
      }
      throw new Exception("Cannot unmarshal type long");
    }

    /// <summary>
    /// Writes the number back as a string, so 42L becomes "42", which is the quoted form ReadJson
    /// expects on the way back in.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
      if (untypedValue == null)
      {
        serializer.Serialize(writer, null);
        return;
      }
      var value = (long)untypedValue;
      serializer.Serialize(writer, value.ToString());
      return;
    }

    public static readonly ParseStringConverter Singleton = new ParseStringConverter();
  }
}
