using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The climate state object of the vehicle data: temperatures, climate and heater states. Every value type is nullable: a key
    /// the service leaves out stays null.
    /// </summary>
    public class ClimateState
    {
        [JsonProperty("battery_heater")]
        public bool? BatteryHeater { get; set; }

        [JsonProperty("battery_heater_no_power")]
        public bool? BatteryHeaterNoPower { get; set; }

        [JsonProperty("climate_keeper_mode")]
        public string ClimateKeeperMode { get; set; }

        [JsonProperty("defrost_mode")]
        public long? DefrostMode { get; set; }

        [JsonProperty("driver_temp_setting")]
        public double? DriverTempSetting { get; set; }

        [JsonProperty("fan_status")]
        public long? FanStatus { get; set; }

        [JsonProperty("inside_temp")]
        public double? InsideTemp { get; set; }

        [JsonProperty("is_auto_conditioning_on")]
        public bool? IsAutoConditioningOn { get; set; }

        [JsonProperty("is_climate_on")]
        public bool? IsClimateOn { get; set; }

        [JsonProperty("is_front_defroster_on")]
        public bool? IsFrontDefrosterOn { get; set; }

        [JsonProperty("is_preconditioning")]
        public bool? IsPreconditioning { get; set; }

        [JsonProperty("is_rear_defroster_on")]
        public bool? IsRearDefrosterOn { get; set; }

        [JsonProperty("left_temp_direction")]
        public long? LeftTempDirection { get; set; }

        [JsonProperty("max_avail_temp")]
        public double? MaxAvailTemp { get; set; }

        [JsonProperty("min_avail_temp")]
        public double? MinAvailTemp { get; set; }

        [JsonProperty("outside_temp")]
        public double? OutsideTemp { get; set; }

        [JsonProperty("passenger_temp_setting")]
        public double? PassengerTempSetting { get; set; }

        [JsonProperty("remote_heater_control_enabled")]
        public bool? RemoteHeaterControlEnabled { get; set; }

        [JsonProperty("right_temp_direction")]
        public long? RightTempDirection { get; set; }

        [JsonProperty("seat_heater_left")]
        public long? SeatHeaterLeft { get; set; }

        [JsonProperty("seat_heater_right")]
        public long? SeatHeaterRight { get; set; }

        [JsonProperty("side_mirror_heaters")]
        public bool? SideMirrorHeaters { get; set; }

        [JsonProperty("wiper_blade_heater")]
        public bool? WiperBladeHeater { get; set; }
    }
}
