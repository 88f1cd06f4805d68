namespace Sydefen.ComponentUtils.Tesla.JSON
{
    /// <summary>
    /// The car's configuration as the vehicle config request gives it; a value the service leaves
    /// out stays null.
    /// </summary>
    public class JsonVehicleConfigResponse
    {
        public object can_accept_navigation_requests { get; set; }

        public object can_actuate_trunks { get; set; }

        public object car_special_type { get; set; }

        public object car_type { get; set; }

        public object charge_port_type { get; set; }

        public object eu_vehicle { get; set; }

        public object exterior_color { get; set; }

        public object has_air_suspension { get; set; }

        public object has_ludicrous_mode { get; set; }

        public object key_version { get; set; }

        public object motorized_charge_port { get; set; }

        public object plg { get; set; }

        public object rear_seat_heaters { get; set; }

        public object rear_seat_type { get; set; }

        public object rhd { get; set; }

        public object roof_color { get; set; }

        public object seat_type { get; set; }

        public object spoiler_type { get; set; }

        public object sun_roof_installed { get; set; }

        public object third_row_seats { get; set; }

        public object use_range_badging { get; set; }

        public object wheel_type { get; set; }
    }
}
