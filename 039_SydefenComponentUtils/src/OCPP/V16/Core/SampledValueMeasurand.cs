using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    /// <summary>
    /// The JsonProperty strings hold the dotted protocol names, since C# identifiers cannot contain
    /// dots. Member order matches Measurand, so numeric casts between the two keep their meaning.
    /// Add new members at the same position in both.
    /// </summary>
    public enum SampledValueMeasurand
    {
        [JsonProperty("Energy.Active.Export.Register")]
        Energy_Active_Export_Register,
        [JsonProperty("Energy.Active.Import.Register")]
        Energy_Active_Import_Register,
        [JsonProperty("Energy.Reactive.Export.Register")]
        Energy_Reactive_Export_Register,
        [JsonProperty("Energy.Reactive.Import.Register")]
        Energy_Reactive_Import_Register,
        [JsonProperty("Energy.Active.Export.Interval")]
        Energy_Active_Export_Interval,
        [JsonProperty("Energy.Active.Import.Interval")]
        Energy_Active_Import_Interval,
        [JsonProperty("Energy.Reactive.Export.Interval")]
        Energy_Reactive_Export_Interval,
        [JsonProperty("Energy.Reactive.Import.Interval")]
        Energy_Reactive_Import_Interval,
        [JsonProperty("Power.Active.Export")]
        Power_Active_Export,
        [JsonProperty("Power.Active.Import")]
        Power_Active_Import,
        [JsonProperty("Power.Offered")]
        Power_Offered,
        [JsonProperty("Power.Reactive.Export")]
        Power_Reactive_Export,
        [JsonProperty("Power.Reactive.Import")]
        Power_Reactive_Import,
        [JsonProperty("Power.Factor")]
        Power_Factor,
        [JsonProperty("Current.Import")]
        Current_Import,
        [JsonProperty("Current.Export")]
        Current_Export,
        [JsonProperty("Current.Offered")]
        Current_Offered,
        /// <summary>
        /// Single-word measurands use the same text for the member and its JsonProperty string.
        /// </summary>
        [JsonProperty("Voltage")]
        Voltage,
        [JsonProperty("Frequency")]
        Frequency,
        [JsonProperty("Temperature")]
        Temperature,
        [JsonProperty("SoC")]
        SoC,
        [JsonProperty("RPM")]
        RPM
    }
}
