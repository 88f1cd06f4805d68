namespace Sydefen.ComponentUtils.OCPP.V16.Core
{
    using global::Newtonsoft.Json;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Text.RegularExpressions;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    /// <summary>Collection of one or more sampled values in <see cref="MeterValuesRequest.MeterValue" />. All sampled values in a MeterValue are sampled at the same point in time.</summary>
    public class MeterValue
    {
        public MeterValue()
        {
            // Starts empty so the required sampledValue list is never null on a new instance. An
            // empty list is still written as [].
            this.SampledValue = new Collection<SampledValue>();
        }

        /// <summary>Timestamp for measured value(s).</summary>
        [JsonProperty("timestamp", Required = Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>Sampled Value.</summary>
        [JsonProperty("sampledValue", Required = Required.Always)]
        public ICollection<SampledValue> SampledValue { get; set; }
    }
}
