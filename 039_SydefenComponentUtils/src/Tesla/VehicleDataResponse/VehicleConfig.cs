using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The vehicle config object of the vehicle data: the car's model, paint, seats and options. Every value type is nullable: a key
    /// the service leaves out stays null.
    /// </summary>
    public class VehicleConfig
    {
        [JsonProperty("can_accept_navigation_requests")]
        public bool? CanAcceptNavigationRequests { get; set; }

        [JsonProperty("can_actuate_trunks")]
        public bool? CanActuateTrunks { get; set; }

        [JsonProperty("car_special_type")]
        public string CarSpecialType { get; set; }

        [JsonProperty("car_type")]
        public string CarType { get; set; }

        [JsonProperty("charge_port_type")]
        public string ChargePortType { get; set; }

        [JsonProperty("eu_vehicle")]
        public bool? EuVehicle { get; set; }

        [JsonProperty("exterior_color")]
        public string ExteriorColor { get; set; }

        [JsonProperty("has_air_suspension")]
        public bool? HasAirSuspension { get; set; }

        [JsonProperty("has_ludicrous_mode")]
        public bool? HasLudicrousMode { get; set; }

        [JsonProperty("key_version")]
        public long? KeyVersion { get; set; }

        [JsonProperty("motorized_charge_port")]
        public bool? MotorizedChargePort { get; set; }

        [JsonProperty("plg")]
        public bool? Plg { get; set; }

        [JsonProperty("rear_seat_heaters")]
        public long? RearSeatHeaters { get; set; }

        [JsonProperty("rear_seat_type")]
        public long? RearSeatType { get; set; }

        [JsonProperty("rhd")]
        public bool? Rhd { get; set; }

        [JsonProperty("roof_color")]
        public string RoofColor { get; set; }

        [JsonProperty("seat_type")]
        public long? SeatType { get; set; }

        [JsonProperty("spoiler_type")]
        public string SpoilerType { get; set; }

        [JsonProperty("sun_roof_installed")]
        public long? SunRoofInstalled { get; set; }

        [JsonProperty("third_row_seats")]
        public string ThirdRowSeats { get; set; }

        [JsonProperty("use_range_badging")]
        public bool? UseRangeBadging { get; set; }

        [JsonProperty("wheel_type")]
        public string WheelType { get; set; }
    }
}
