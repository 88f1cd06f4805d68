/*
 * Lists the measurands of a sampled value together with the strings they use when serialized. The
 * first seventeen members map through EnumMember, which DataContract serialization and
 * Newtonsoft's StringEnumConverter read, so Current_Offered is written as "Current.Offered"; the
 * last five use JsonProperty with strings equal to their own names.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    /// <summary>
    /// The EnumMember values hold the dotted protocol names, since C# identifiers cannot contain
    /// dots. Member order matches Measurand, so numeric casts between the two keep their meaning.
    /// Add new members at the same position in both.
    /// </summary>
    public enum SampledValueMeasurand
    {
        /// <summary>
        /// Value 0: a zero-initialized field reads as Energy_Active_Export_Register.
        /// </summary>
        [EnumMember(Value = "Energy.Active.Export.Register")]
        Energy_Active_Export_Register,
        [EnumMember(Value = "Energy.Active.Import.Register")]
        Energy_Active_Import_Register,
        [EnumMember(Value = "Energy.Reactive.Export.Register")]
        Energy_Reactive_Export_Register,
        [EnumMember(Value = "Energy.Reactive.Import.Register")]
        Energy_Reactive_Import_Register,
        [EnumMember(Value = "Energy.Active.Export.Interval")]
        Energy_Active_Export_Interval,
        [EnumMember(Value = "Energy.Active.Import.Interval")]
        Energy_Active_Import_Interval,
        [EnumMember(Value = "Energy.Reactive.Export.Interval")]
        Energy_Reactive_Export_Interval,
        [EnumMember(Value = "Energy.Reactive.Import.Interval")]
        Energy_Reactive_Import_Interval,
        [EnumMember(Value = "Power.Active.Export")]
        Power_Active_Export,
        [EnumMember(Value = "Power.Active.Import")]
        Power_Active_Import,
        [EnumMember(Value = "Power.Offered")]
        Power_Offered,
        [EnumMember(Value = "Power.Reactive.Export")]
        Power_Reactive_Export,
        [EnumMember(Value = "Power.Reactive.Import")]
        Power_Reactive_Import,
        [EnumMember(Value = "Power.Factor")]
        Power_Factor,
        [EnumMember(Value = "Current.Import")]
        Current_Import,
        [EnumMember(Value = "Current.Export")]
        Current_Export,
        [EnumMember(Value = "Current.Offered")]
        Current_Offered,
        /// <summary>
        /// Voltage is value 17 in both this enum and Measurand, so
        /// (SampledValueMeasurand)(int)Measurand.Voltage gives Voltage.
        /// </summary>
        [JsonProperty("Voltage")]
        Voltage,
        [JsonProperty("Frequency")]
        Frequency,
        [JsonProperty("Temperature")]
        Temperature,
        [JsonProperty("SoC")]
        SoC,
        /// <summary>
        /// RPM is 21, the highest value; casts from larger integers give unnamed values.
        /// </summary>
        [JsonProperty("RPM")]
        RPM
    }
}
