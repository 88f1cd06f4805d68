using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// What the EV asks for: the kind of energy transfer and when it departs.
    /// </summary>
    public class ChargingNeeds
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("requestedEnergyTransfer", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public EnergyTransferMode RequestedEnergyTransfer { get; set; }

        [JsonProperty("departureTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? DepartureTime { get; set; }
    }
}
