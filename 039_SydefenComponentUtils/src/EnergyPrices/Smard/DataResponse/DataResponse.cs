/*
 * Maps the Smard chart data JSON onto classes with Newtonsoft.Json and converts both ways through
 * one shared settings object.
 */
namespace Sydefen.ComponentUtils.EnergyPrices.Smard.DataResponse
{
  using System;
  using System.Collections.Generic;

  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;

  public partial class DataResponse
  {
    [JsonProperty("meta_data")]
    public MetaData MetaData { get; set; }

    /// <summary>
    /// Nested lists of nullable doubles, so JSON null entries deserialize without error;
    /// Functions.GetData fails only when the whole series is missing.
    /// </summary>
    [JsonProperty("series")]
    public List<List<double?>> Series { get; set; }
  }

  public partial class MetaData
  {
    [JsonProperty("version")]
    public long Version { get; set; }

    [JsonProperty("created")]
    public long Created { get; set; }
  }

  public partial class DataResponse
  {
    /// <summary>
    /// Malformed JSON makes JsonConvert throw rather than return null.
    /// </summary>
    public static DataResponse FromJson(string json) => JsonConvert.DeserializeObject<DataResponse>(json, Converter.Settings);
  }

  public static class Serialize
  {
    public static string ToJson(this DataResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
  }

  internal static class Converter
  {
    /// <summary>
    /// Metadata handling is ignored, so "$"-prefixed names are read as plain properties, and
    /// DateParseHandling.None keeps date-like strings as strings.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
      MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
      DateParseHandling = DateParseHandling.None,
      Converters =
      {
          new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal },
      },
    };
  }
}
