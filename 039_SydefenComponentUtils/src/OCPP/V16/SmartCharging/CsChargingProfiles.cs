namespace Sydefen.ComponentUtils.OCPP.V16.SmartCharging
{
    using global::System;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;
    using Sydefen.ComponentUtils.OCPP.V16.Core;

    /// <summary>Charging profile of SetChargingProfile.req.</summary>
    public class CsChargingProfiles
    {
        [JsonProperty("chargingProfileId", Required = Required.Always)]
        public int ChargingProfileId { get; set; }

        [JsonProperty("transactionId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? TransactionId { get; set; }

        [JsonProperty("stackLevel", Required = Required.Always)]
        public int StackLevel { get; set; }

        [JsonProperty("chargingProfilePurpose", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public CsChargingProfilesChargingProfilePurpose ChargingProfilePurpose { get; set; }

        [JsonProperty("chargingProfileKind", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public CsChargingProfilesChargingProfileKind ChargingProfileKind { get; set; }

        [JsonProperty("recurrencyKind", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public CsChargingProfilesRecurrencyKind? RecurrencyKind { get; set; }

        [JsonProperty("validFrom", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? ValidFrom { get; set; }

        [JsonProperty("validTo", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? ValidTo { get; set; }

        [JsonProperty("chargingSchedule", Required = Required.Always)]
        public ChargingSchedule ChargingSchedule { get; set; } = new ChargingSchedule();
    }
}
