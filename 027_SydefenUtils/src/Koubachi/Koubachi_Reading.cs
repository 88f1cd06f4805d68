/*
 * Data contracts for the per-plant device reply read by Functions.GetLatestReadings.
 * PlantsSmartDevicesResponse holds the rewritten device list, and each SmartDevice carries its
 * transmission times and hardware details. Its latest_readings entries map to LatestReading, one
 * entry per sensor reading.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Utils.Koubachi
{
    [DataContract]
    public class PlantsSmartDevicesResponse
    {
        [DataMember(Name = "device")]
        public List<SmartDevice> device { get; set; }
    }

    [DataContract]
    public class SmartDevice
    {
        /// <summary>
        /// Unlike Device in the user-wide list, this contract has no id member. mac_address and the
        /// hardware fields are what it shares with Device.
        /// </summary>
        [DataMember(Name = "virtual_battery_level")]
        public double VirtualBatteryLevel { get; set; }
        [DataMember(Name = "ssid")]
        public object Ssid { get; set; }
        [DataMember(Name = "last_transmission")]
        public string LastTransmission { get; set; }
        [DataMember(Name = "next_transmission")]
        public string NextTransmission { get; set; }
        [DataMember(Name = "associated_since")]
        public string AssociatedSince { get; set; }
        [DataMember(Name = "mac_address")]
        public string MacAddress { get; set; }
        [DataMember(Name = "hardware_product_generation")]
        public string HardwareProductGeneration { get; set; }
        [DataMember(Name = "hardware_product_type")]
        public string HardwareProductType { get; set; }
        [DataMember(Name = "hardware_product_name")]
        public string HardwareProductName { get; set; }
        [DataMember(Name = "latest_readings")]
        public List<LatestReading> LatestReadings { get; set; }
    }

    [DataContract]
    public class LatestReading
    {
        /// <summary>
        /// Each reading keeps si_value as a double and common_value and display_value as text.
        /// si_value reads 0 when its key is missing.
        /// </summary>
        [DataMember(Name = "sensor_type")]
        public int sensor_type { get; set; }
        [DataMember(Name = "sensor_class")]
        public string sensor_class { get; set; }
        [DataMember(Name = "read_at")]
        public string read_at { get; set; }
        [DataMember(Name = "common_value")]
        public string common_value { get; set; }
        [DataMember(Name = "si_value")]
        public double si_value { get; set; }
        [DataMember(Name = "display_value")]
        public string display_value { get; set; }
    }
}
