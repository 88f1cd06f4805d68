using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.Husqvarna.MowersResponse
{
    /// <summary>
    /// The reply to GET /v1/mowers: the account's mowers ("data"), each with its system data,
    /// battery, mower state, calendar, planner and connection state. Times are milliseconds since
    /// 1970.
    /// </summary>
    public class MowersResponse
    {
        [JsonProperty("data")]
        public List<Mower> Devices { get; set; } = new List<Mower>();

        public static MowersResponse FromJson(string json) => JsonConvert.DeserializeObject<MowersResponse>(json, Converter.Settings);
    }

    public class Mower
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("attributes")]
        public MowerAttributes Attributes { get; set; }
    }

    public class MowerAttributes
    {
        [JsonProperty("system")]
        public MowerSystem System { get; set; }

        [JsonProperty("battery")]
        public Battery Battery { get; set; }

        [JsonProperty("mower")]
        public MowerState Mower { get; set; }

        [JsonProperty("calendar")]
        public Calendar Calendar { get; set; }

        [JsonProperty("planner")]
        public Planner Planner { get; set; }

        [JsonProperty("metadata")]
        public Metadata Metadata { get; set; }
    }

    public class MowerSystem
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }
    }

    public class Battery
    {
        [JsonProperty("batteryPercent")]
        public byte BatteryPercent { get; set; }
    }

    public class MowerState
    {
        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("activity")]
        public string Activity { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty("errorCodeTimestamp")]
        public long ErrorCodeTimestamp { get; set; }
    }

    public class Calendar
    {
        [JsonProperty("tasks")]
        public List<CalendarTask> Tasks { get; set; } = new List<CalendarTask>();
    }

    /// <summary>
    /// A mowing time: start and duration in minutes after midnight, and the days it applies to.
    /// </summary>
    public class CalendarTask
    {
        [JsonProperty("start")]
        public int Start { get; set; }

        [JsonProperty("duration")]
        public int Duration { get; set; }

        [JsonProperty("monday")]
        public bool Monday { get; set; }

        [JsonProperty("tuesday")]
        public bool Tuesday { get; set; }

        [JsonProperty("wednesday")]
        public bool Wednesday { get; set; }

        [JsonProperty("thursday")]
        public bool Thursday { get; set; }

        [JsonProperty("friday")]
        public bool Friday { get; set; }

        [JsonProperty("saturday")]
        public bool Saturday { get; set; }

        [JsonProperty("sunday")]
        public bool Sunday { get; set; }
    }

    public class Planner
    {
        [JsonProperty("nextStartTimestamp")]
        public long NextStartTimestamp { get; set; }

        [JsonProperty("override")]
        public PlannerOverride Override { get; set; } = new PlannerOverride();

        [JsonProperty("restrictedReason")]
        public string RestrictedReason { get; set; }
    }

    public class PlannerOverride
    {
        [JsonProperty("action")]
        public string Action { get; set; }
    }

    public class Metadata
    {
        [JsonProperty("connected")]
        public bool Connected { get; set; }

        [JsonProperty("statusTimestamp")]
        public long StatusTimestamp { get; set; }
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
