/*
 * Models the vehicle-state part of a JSON vehicle-data response for Json.NET, with one nullable
 * property per JSON field, so absent or null fields read as null. Nested objects such as media
 * information, software update and speed-limit mode are separate classes. The ToJson extension
 * writes a VehicleDataResponse with the shared settings in Converter, and ParseStringConverter
 * lets a field that arrives as a quoted number be read and written as a long.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Globalization;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// Each JsonProperty attribute binds a snake_case JSON name to its property; JSON fields with
    /// no matching property are skipped on read under Json.NET's default settings.
    /// </summary>
    public class VehicleState
    {
        [JsonProperty("api_version")]
        public long? ApiVersion { get; set; }

        [JsonProperty("autopark_state_v2")]
        public string AutoparkStateV2 { get; set; }

        [JsonProperty("calendar_supported")]
        public bool? CalendarSupported { get; set; }

        [JsonProperty("car_version")]
        public string CarVersion { get; set; }

        [JsonProperty("center_display_state")]
        public long? CenterDisplayState { get; set; }

        [JsonProperty("dashcam_clip_save_available")]
        public bool? DashcamClipSaveAvailable { get; set; }

        [JsonProperty("dashcam_state")]
        public string DashcamState { get; set; }

        [JsonProperty("df")]
        public long? Df { get; set; }

        [JsonProperty("dr")]
        public long? Dr { get; set; }

        [JsonProperty("fd_window")]
        public long? FdWindow { get; set; }

        /// <summary>
        /// Kept as the raw string; no bits are extracted from it here.
        /// </summary>
        [JsonProperty("feature_bitmask")]
        public string FeatureBitmask { get; set; }

        [JsonProperty("fp_window")]
        public long? FpWindow { get; set; }

        [JsonProperty("ft")]
        public long? Ft { get; set; }

        [JsonProperty("is_user_present")]
        public bool? IsUserPresent { get; set; }

        [JsonProperty("locked")]
        public bool? Locked { get; set; }

        /// <summary>
        /// Nested objects such as this one stay null when their field is missing or null in the
        /// JSON.
        /// </summary>
        [JsonProperty("media_info")]
        public MediaInfo MediaInfo { get; set; }

        [JsonProperty("media_state")]
        public MediaState MediaState { get; set; }

        [JsonProperty("notifications_supported")]
        public bool? NotificationsSupported { get; set; }

        [JsonProperty("odometer")]
        public double? Odometer { get; set; }

        [JsonProperty("parsed_calendar_supported")]
        public bool? ParsedCalendarSupported { get; set; }

        [JsonProperty("pf")]
        public long? Pf { get; set; }

        [JsonProperty("pr")]
        public long? Pr { get; set; }

        [JsonProperty("rd_window")]
        public long? RdWindow { get; set; }

        [JsonProperty("remote_start")]
        public bool? RemoteStart { get; set; }

        [JsonProperty("remote_start_enabled")]
        public bool? RemoteStartEnabled { get; set; }

        [JsonProperty("remote_start_supported")]
        public bool? RemoteStartSupported { get; set; }

        [JsonProperty("rp_window")]
        public long? RpWindow { get; set; }

        [JsonProperty("rt")]
        public long? Rt { get; set; }

        [JsonProperty("santa_mode")]
        public long? SantaMode { get; set; }

        [JsonProperty("sentry_mode")]
        public bool? SentryMode { get; set; }

        [JsonProperty("sentry_mode_available")]
        public bool? SentryModeAvailable { get; set; }

        [JsonProperty("service_mode")]
        public bool? ServiceMode { get; set; }

        [JsonProperty("service_mode_plus")]
        public bool? ServiceModePlus { get; set; }

        [JsonProperty("software_update")]
        public SoftwareUpdate SoftwareUpdate { get; set; }

        [JsonProperty("speed_limit_mode")]
        public SpeedLimitMode SpeedLimitMode { get; set; }

        [JsonProperty("timestamp")]
        public long? Timestamp { get; set; }

        [JsonProperty("tpms_hard_warning_fl")]
        public bool? TpmsHardWarningFl { get; set; }

        [JsonProperty("tpms_hard_warning_fr")]
        public bool? TpmsHardWarningFr { get; set; }

        [JsonProperty("tpms_hard_warning_rl")]
        public bool? TpmsHardWarningRl { get; set; }

        [JsonProperty("tpms_hard_warning_rr")]
        public bool? TpmsHardWarningRr { get; set; }

        [JsonProperty("tpms_last_seen_pressure_time_fl")]
        public long? TpmsLastSeenPressureTimeFl { get; set; }

        [JsonProperty("tpms_last_seen_pressure_time_fr")]
        public long? TpmsLastSeenPressureTimeFr { get; set; }

        [JsonProperty("tpms_last_seen_pressure_time_rl")]
        public long? TpmsLastSeenPressureTimeRl { get; set; }

        [JsonProperty("tpms_last_seen_pressure_time_rr")]
        public long? TpmsLastSeenPressureTimeRr { get; set; }

        [JsonProperty("tpms_pressure_fl")]
        public double? TpmsPressureFl { get; set; }

        [JsonProperty("tpms_pressure_fr")]
        public double? TpmsPressureFr { get; set; }

        [JsonProperty("tpms_pressure_rl")]
        public double? TpmsPressureRl { get; set; }

        [JsonProperty("tpms_pressure_rr")]
        public double? TpmsPressureRr { get; set; }

        [JsonProperty("tpms_rcp_front_value")]
        public double? TpmsRcpFrontValue { get; set; }

        [JsonProperty("tpms_rcp_rear_value")]
        public double? TpmsRcpRearValue { get; set; }

        [JsonProperty("tpms_soft_warning_fl")]
        public bool? TpmsSoftWarningFl { get; set; }

        [JsonProperty("tpms_soft_warning_fr")]
        public bool? TpmsSoftWarningFr { get; set; }

        [JsonProperty("tpms_soft_warning_rl")]
        public bool? TpmsSoftWarningRl { get; set; }

        [JsonProperty("tpms_soft_warning_rr")]
        public bool? TpmsSoftWarningRr { get; set; }

        [JsonProperty("valet_mode")]
        public bool? ValetMode { get; set; }

        [JsonProperty("valet_pin_needed")]
        public bool? ValetPinNeeded { get; set; }

        [JsonProperty("vehicle_name")]
        public string VehicleName { get; set; }

        [JsonProperty("vehicle_self_test_progress")]
        public long? VehicleSelfTestProgress { get; set; }

        [JsonProperty("vehicle_self_test_requested")]
        public bool? VehicleSelfTestRequested { get; set; }

        [JsonProperty("webcam_available")]
        public bool? WebcamAvailable { get; set; }
    }

    /// <summary>
    /// Media player state; only NowPlayingSource needs a custom converter.
    /// </summary>
    public class MediaInfo
    {
        [JsonProperty("audio_volume")]
        public double? AudioVolume { get; set; }

        [JsonProperty("audio_volume_increment")]
        public double? AudioVolumeIncrement { get; set; }

        [JsonProperty("audio_volume_max")]
        public double? AudioVolumeMax { get; set; }

        [JsonProperty("media_playback_status")]
        public string MediaPlaybackStatus { get; set; }

        [JsonProperty("now_playing_album")]
        public string NowPlayingAlbum { get; set; }

        [JsonProperty("now_playing_artist")]
        public string NowPlayingArtist { get; set; }

        [JsonProperty("now_playing_duration")]
        public long? NowPlayingDuration { get; set; }

        [JsonProperty("now_playing_elapsed")]
        public long? NowPlayingElapsed { get; set; }

        /// <summary>
        /// The value arrives as a JSON string; ParseStringConverter turns "5" into 5, and text that
        /// is not an integer into null instead of failing the whole read.
        /// </summary>
        [JsonProperty("now_playing_source")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long? NowPlayingSource { get; set; }

        [JsonProperty("now_playing_station")]
        public string NowPlayingStation { get; set; }

        [JsonProperty("now_playing_title")]
        public string NowPlayingTitle { get; set; }
    }

    /// <summary>
    /// Single flag object; it is null as a whole when the JSON omits media_state.
    /// </summary>
    public class MediaState
    {
        [JsonProperty("remote_control_enabled")]
        public bool? RemoteControlEnabled { get; set; }
    }

    public class SoftwareUpdate
    {
        [JsonProperty("download_perc")]
        public long? DownloadPerc { get; set; }

        [JsonProperty("expected_duration_sec")]
        public long? ExpectedDurationSec { get; set; }

        [JsonProperty("install_perc")]
        public long? InstallPerc { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
    }

    public class SpeedLimitMode
    {
        [JsonProperty("active")]
        public bool? Active { get; set; }

        [JsonProperty("current_limit_mph")]
        public long? CurrentLimitMph { get; set; }

        [JsonProperty("max_limit_mph")]
        public long? MaxLimitMph { get; set; }

        [JsonProperty("min_limit_mph")]
        public long? MinLimitMph { get; set; }

        [JsonProperty("pin_code_set")]
        public bool? PinCodeSet { get; set; }
    }

    public static class Serialize
    {
        /// <summary>
        /// Writes with Converter.Settings, so output follows the same metadata and date rules used
        /// across this model.
        /// </summary>
        public static string ToJson(this VehicleDataResponse self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// MetadataPropertyHandling.Ignore treats $id, $ref and $type as ordinary properties,
        /// DateParseHandling.None keeps date-like strings as strings, and the ISO converter handles
        /// DateTime values, assuming UTC when a date carries no zone.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal },
            },
        };
    }

    /// <summary>
    /// Bridges JSON strings and long values in both directions, so "123" reads as 123 and 123
    /// writes back as "123".
    /// </summary>
    internal class ParseStringConverter : JsonConverter
    {
        /// <summary>
        /// Applies only to long and long?; it is attached through the attribute on
        /// NowPlayingSource.
        /// </summary>
        public override bool CanConvert(System.Type t) => t == typeof(long) || t == typeof(long?);

        public override object ReadJson(JsonReader reader, System.Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null becomes a null long? before any string is read.
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            // TryParse rather than Parse: "12a", an empty string or a number outside the long
            // range gives null instead of an exception.
            if (long.TryParse(value, out l))
            {
                return l;
            }
            return null;
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            // Null writes JSON null, mirroring ReadJson's handling of null.
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long?)untypedValue;
            // Written as a string so the output has the quoted form that ReadJson expects.
            serializer.Serialize(writer, value.ToString());
            return;
        }

        /// <summary>
        /// The converter holds no fields, so one shared instance can serve any number of
        /// serializers.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
