using Newtonsoft.Json;

namespace Sydefen.ComponentUtils.Tesla.VehicleDataResponse
{
    /// <summary>
    /// The charge state object of the vehicle data: battery, range, charger and charge port. Every value type is nullable: a key
    /// the service leaves out stays null.
    /// </summary>
    public class ChargeState
    {
        [JsonProperty("battery_heater_on")]
        public bool? BatteryHeaterOn { get; set; }

        [JsonProperty("battery_level")]
        public long? BatteryLevel { get; set; }

        [JsonProperty("battery_range")]
        public double? BatteryRange { get; set; }

        [JsonProperty("charge_current_request")]
        public long? ChargeCurrentRequest { get; set; }

        [JsonProperty("charge_current_request_max")]
        public long? ChargeCurrentRequestMax { get; set; }

        [JsonProperty("charge_energy_added")]
        public double? ChargeEnergyAdded { get; set; }

        [JsonProperty("charge_limit_soc")]
        public long? ChargeLimitSoc { get; set; }

        [JsonProperty("charge_limit_soc_max")]
        public long? ChargeLimitSocMax { get; set; }

        [JsonProperty("charge_limit_soc_min")]
        public long? ChargeLimitSocMin { get; set; }

        [JsonProperty("charge_limit_soc_std")]
        public long? ChargeLimitSocStd { get; set; }

        [JsonProperty("charge_miles_added_ideal")]
        public double? ChargeMilesAddedIdeal { get; set; }

        [JsonProperty("charge_miles_added_rated")]
        public double? ChargeMilesAddedRated { get; set; }

        [JsonProperty("charge_port_cold_weather_mode")]
        public bool? ChargePortColdWeatherMode { get; set; }

        [JsonProperty("charge_port_door_open")]
        public bool? ChargePortDoorOpen { get; set; }

        [JsonProperty("charge_port_latch")]
        public string ChargePortLatch { get; set; }

        [JsonProperty("charge_rate")]
        public double? ChargeRate { get; set; }

        [JsonProperty("charger_actual_current")]
        public long? ChargerActualCurrent { get; set; }

        [JsonProperty("charger_phases")]
        public long? ChargerPhases { get; set; }

        [JsonProperty("charger_pilot_current")]
        public long? ChargerPilotCurrent { get; set; }

        [JsonProperty("charger_power")]
        public long? ChargerPower { get; set; }

        [JsonProperty("charger_voltage")]
        public long? ChargerVoltage { get; set; }

        [JsonProperty("charging_state")]
        public string ChargingState { get; set; }

        [JsonProperty("conn_charge_cable")]
        public string ConnChargeCable { get; set; }

        [JsonProperty("est_battery_range")]
        public double? EstBatteryRange { get; set; }

        [JsonProperty("fast_charger_brand")]
        public string FastChargerBrand { get; set; }

        [JsonProperty("fast_charger_present")]
        public bool? FastChargerPresent { get; set; }

        [JsonProperty("fast_charger_type")]
        public string FastChargerType { get; set; }

        [JsonProperty("ideal_battery_range")]
        public double? IdealBatteryRange { get; set; }

        [JsonProperty("max_range_charge_counter")]
        public long? MaxRangeChargeCounter { get; set; }

        [JsonProperty("minutes_to_full_charge")]
        public long? MinutesToFullCharge { get; set; }

        [JsonProperty("not_enough_power_to_heat")]
        public bool? NotEnoughPowerToHeat { get; set; }

        [JsonProperty("scheduled_charging_pending")]
        public bool? ScheduledChargingPending { get; set; }

        [JsonProperty("scheduled_charging_start_time")]
        public long? ScheduledChargingStartTime { get; set; }

        [JsonProperty("time_to_full_charge")]
        public double? TimeToFullCharge { get; set; }

        [JsonProperty("trip_charging")]
        public bool? TripCharging { get; set; }

        [JsonProperty("usable_battery_level")]
        public long? UsableBatteryLevel { get; set; }

        [JsonProperty("user_charge_enable_request")]
        public bool? UserChargeEnableRequest { get; set; }
    }
}
