namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Converters;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>
    /// Context, Format, Measurand, Location and Unit are non-nullable enums, so
    /// NullValueHandling.Ignore never drops them. Each is always written by name; a key left out
    /// of a received value keeps the default named in its comment. Only Phase is nullable, and it
    /// is omitted when null. Value stays a string, so signed or non-numeric data passes through
    /// unchanged.
    /// </summary>
    public class SampledValue
    {
        /// <summary>Value as a "raw" (decimal) number or encoded as defined in <see cref="SampledValueFormat" />. Field type is string to allow for values that are not a simple number, e.g. for 'Format' = 'SignedData': values from the Charge Point transmitted in one or several SampledValue elements. If 'Format' = 'Raw', the decimal numeric string shall follow the OCTT representation described in Part 4 Appendix 2.</summary>
        [JsonProperty("value", Required = Required.Always)]
        public string Value { get; set; }
        
        /// <summary>Type of detail value: start, end or sample. Default = "Sample.Periodic"</summary>
        [JsonProperty("context", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValueContext Context { get; set; } = SampledValueContext.Sample_Periodic;

        /// <summary>Raw is an integer or decimal number. SignedData is a signed binary data block, encoded as hex data and represented as a string. Default = "Raw"</summary>
        [JsonProperty("format", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValueFormat Format { get; set; }

        /// <summary>Type of measurement. Default = "Energy.Active.Import.Register"</summary>
        [JsonProperty("measurand", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValueMeasurand Measurand { get; set; } = SampledValueMeasurand.Energy_Active_Import_Register;

        /// <summary>Indicates how the measured value is to be interpreted. For instance between L1 and neutral (L1-N) Please note that not all values of phase are applicable to all Measurands. When phase is absent, the measured value is interpreted as an overall value.</summary>
        [JsonProperty("phase", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValuePhase? Phase { get; set; }

        /// <summary>Indicates where the measured value has been sampled. Default =  "Outlet"</summary>
        [JsonProperty("location", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValueLocation Location { get; set; }

        /// <summary>Unit of the value. Default = "Wh" if the (default) measurand is an "Energy" type. This field SHALL NOT be present if the unit is dimensionless, e.g. for Measurand 'SoC'</summary>
        [JsonProperty("unit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SampledValueUnit Unit { get; set; }
    }
}
