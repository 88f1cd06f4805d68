namespace Sydefen.ComponentUtils.SunForecast.ForecastResponse;

using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// class representing the forecast response
/// </summary>
public class ForecastResponse
{
    /// <summary>
    /// the result object
    /// </summary>
    [JsonProperty("result")]
    public Result? Result { get; set; }

    /// <summary>
    /// Error message
    /// </summary>
    [JsonProperty("message")]
    public Message? Message { get; set; }

    /// <summary>
    /// Create object from json
    /// </summary>
    /// <param name="json">json string</param>
    /// <returns>created object</returns>
    public static ForecastResponse FromJson(string json) => JsonConvert.DeserializeObject<ForecastResponse>(json, Converter.Settings)!;
}

/// <summary>
/// Message part of the result
/// </summary>
public class Message
{
    /// <summary>
    /// Error code
    /// </summary>
    [JsonProperty("code")]
    public long Code { get; set; }

    /// <summary>
    /// Type of message
    /// </summary>
    [JsonProperty("type")]
    public string? Type { get; set; }

    /// <summary>
    /// Text of the error
    /// </summary>
    [JsonProperty("text")]
    public string? Text { get; set; }

    /// <summary>
    /// Info part of the result
    /// </summary>
    [JsonProperty("info")]
    public Info? Info { get; set; }

    /// <summary>
    /// Rate limit part of the result
    /// </summary>
    [JsonProperty("ratelimit")]
    public Ratelimit? Ratelimit { get; set; }
}

/// <summary>
/// Info part of the result
/// </summary>
public class Info
{
    /// <summary>
    /// Latitude
    /// </summary>
    [JsonProperty("latitude")]
    public long Latitude { get; set; }

    /// <summary>
    /// Longitude
    /// </summary>
    [JsonProperty("longitude")]
    public long Longitude { get; set; }

    /// <summary>
    /// Place part of the result (Street, Cityl State etc.)
    /// </summary>
    [JsonProperty("place")]
    public string? Place { get; set; }

    /// <summary>
    /// Timezone
    /// </summary>
    [JsonProperty("timezone")]
    public string? Timezone { get; set; }
}

/// <summary>
/// Rate limit part of the result
/// </summary>
public class Ratelimit
{
    /// <summary>
    /// Period
    /// </summary>
    [JsonProperty("period")]
    public long Period { get; set; }

    /// <summary>
    /// Limit
    /// </summary>
    [JsonProperty("limit")]
    public long Limit { get; set; }

    /// <summary>
    /// Remaining
    /// </summary>
    [JsonProperty("remaining")]
    public long Remaining { get; set; }
}

/// <summary>
/// Result part of the response
/// </summary>
public class Result
{
    /// <summary>
    /// Watts
    /// </summary>
    [JsonProperty("watts")]
    public Dictionary<string, long>? Watts { get; set; }

    /// <summary>
    /// watt_hours
    /// </summary>
    [JsonProperty("watt_hours")]
    public Dictionary<string, long>? WattHours { get; set; }

    /// <summary>
    /// watt_hours_day
    /// </summary>
    [JsonProperty("watt_hours_day")]
    public Dictionary<string, long>? WattHoursDay { get; set; }
}

/// <summary>
/// serialize json helper class
/// </summary>
public static class Serialize
{
    /// <summary>
    /// Serialize to json
    /// </summary>
    public static string ToJson(this ForecastResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
}

/// <summary>
/// JSON converter helper class
/// </summary>
internal static class Converter
{
    /// <summary>
    /// Converter settings for json
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new()
    {
        MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        DateParseHandling = DateParseHandling.None,
        Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            }
    };
}
