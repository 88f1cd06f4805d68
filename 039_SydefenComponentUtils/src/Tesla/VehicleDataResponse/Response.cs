using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The "response" object of the vehicle data: the car's ids and its state objects. A state
    /// object the service leaves out (a sleeping car gives none) stays null.
    /// </summary>
    public class Response
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("vehicle_id")]
        public long? VehicleId { get; set; }

        [JsonProperty("vin")]
        public string Vin { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("drive_state")]
        public DriveState DriveState { get; set; }

        [JsonProperty("climate_state")]
        public ClimateState ClimateState { get; set; }

        [JsonProperty("charge_state")]
        public ChargeState ChargeState { get; set; }

        [JsonProperty("vehicle_state")]
        public VehicleState VehicleState { get; set; }

        [JsonProperty("vehicle_config")]
        public VehicleConfig VehicleConfig { get; set; }
    }
}
