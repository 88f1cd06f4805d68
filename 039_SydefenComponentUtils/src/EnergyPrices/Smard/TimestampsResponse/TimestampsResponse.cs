/*
 * Deserializes the index response that lists available block timestamps, using settings identical
 * to those of DataResponse but from its own namespace's Converter.
 */
namespace Sydefen.ComponentUtils.EnergyPrices.Smard.TimestampsResponse
{
  using System;
  using System.Collections.Generic;

  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;

  public partial class TimestampsResponse
  {
    /// <summary>
    /// GetAvailableTimestamps fails when this list is null; the wrapper then requests data for its
    /// last value.
    /// </summary>
    [JsonProperty("timestamps")]
    public List<long> Timestamps { get; set; }
  }

  public partial class TimestampsResponse
  {
    public static TimestampsResponse FromJson(string json) => JsonConvert.DeserializeObject<TimestampsResponse>(json, Converter.Settings);
  }

  public static class Serialize
  {
    public static string ToJson(this TimestampsResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
  }

  internal static class Converter
  {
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
