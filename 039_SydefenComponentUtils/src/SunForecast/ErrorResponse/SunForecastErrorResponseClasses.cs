namespace Sydefen.ComponentUtils.SunForecast.ErrorResponse;

using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

/// <summary>
/// class representing the error response
/// </summary>
public class ErrorResponse
{
    /// <summary>
    /// Result string
    /// </summary>
    [JsonProperty("result")]
    public string? Result { get; set; }

    /// <summary>
    /// The error message
    /// </summary>
    [JsonProperty("message")]
    public Message? Message { get; set; }

    /// <summary>
    /// Create error reponse from json
    /// </summary>
    /// <param name="json">json string</param>
    /// <returns>crated object</returns>
    public static ErrorResponse FromJson(string json) => JsonConvert.DeserializeObject<ErrorResponse>(json, Converter.Settings)!;
}

/// <summary>
/// the message part of teh response
/// </summary>
public class Message
{
    /// <summary>
    /// Error code
    /// </summary>
    [JsonProperty("code")]
    public long Code { get; set; }

    /// <summary>
    /// Error type
    /// </summary>
    [JsonProperty("type")]
    public string? Type { get; set; }

    /// <summary>
    /// Error text
    /// </summary>
    [JsonProperty("text")]
    public string? Text { get; set; }

    /// <summary>
    /// PID
    /// </summary>
    [JsonProperty("pid")]
    public string? Pid { get; set; }

    /// <summary>
    /// rate limit information
    /// </summary>
    [JsonProperty("ratelimit")]
    public Ratelimit? Ratelimit { get; set; }
}

/// <summary>
/// class representing the error response rate limit
/// </summary>
public class Ratelimit
{
    /// <summary>
    /// Zone
    /// </summary>
    [JsonProperty("zone")]
    public string? Zone { get; set; }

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
    /// Retry at
    /// </summary>
    [JsonProperty("retry-at")]
    public DateTimeOffset RetryAt { get; set; }
}

/// <summary>
/// Serialize to json helper functions
/// </summary>
public static class Serialize
{
    /// <summary>
    /// Serialize to json
    /// </summary>
    public static string ToJson(this ErrorResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
}

/// <summary>
/// json conversion helper functions
/// </summary>
internal static class Converter
{
    /// <summary>
    /// json conversion settings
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
