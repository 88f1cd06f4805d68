/*
 * Data contracts for the user's device list read by Functions.GetDevices. SmartDevicesResponse
 * holds the rewritten device list. Each Device carries its recent soil moisture, temperature and
 * light readings as a text value, a time and an SI value. Its plants entries are PlantConnection
 * records that hold only a plant id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Utils.Koubachi
{
    [DataContract]
    public class SmartDevicesResponse
    {
        [DataMember(Name = "device")]
        public List<Device> device { get; set; }
    }

    /// <summary>
    /// Only the id of each linked plant is kept, as an int matching Plant.Id, so a plant's details
    /// have to be looked up among the GetPlants results.
    /// </summary>
    [DataContract]
    public class PlantConnection
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }
    }

    [DataContract]
    public class Device
    {
        /// <summary>
        /// Device ids are strings, unlike the int plant ids.
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }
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
        [DataMember(Name = "recent_soilmoisture_reading_value")]
        public string RecentSoilmoistureReadingValue { get; set; }
        [DataMember(Name = "recent_soilmoisture_reading_time")]
        public string RecentSoilmoistureReadingTime { get; set; }
        [DataMember(Name = "recent_soilmoisture_reading_si_value")]
        public double RecentSoilmoistureReadingSiValue { get; set; }
        [DataMember(Name = "recent_temperature_reading_value")]
        public string RecentTemperatureReadingValue { get; set; }
        [DataMember(Name = "recent_temperature_reading_time")]
        public string RecentTemperatureReadingTime { get; set; }
        [DataMember(Name = "recent_temperature_reading_si_value")]
        public double RecentTemperatureReadingSiValue { get; set; }
        /// <summary>
        /// Both polling intervals are plain ints with no unit stated in the contract, and they read
        /// 0 when the key is absent.
        /// </summary>
        [DataMember(Name = "temperature_polling_interval")]
        public int TemperaturePollingInterval { get; set; }
        [DataMember(Name = "recent_light_reading_value")]
        public string RecentLightReadingValue { get; set; }
        [DataMember(Name = "recent_light_reading_time")]
        public string RecentLightReadingTime { get; set; }
        [DataMember(Name = "recent_light_reading_si_value")]
        public double RecentLightReadingSiValue { get; set; }
        [DataMember(Name = "light_polling_interval")]
        public int LightPollingInterval { get; set; }
        [DataMember(Name = "hardware_product_type")]
        public string HardwareProductType { get; set; }
        [DataMember(Name = "mac_address")]
        public string MacAddress { get; set; }
        /// <summary>
        /// Null when the key is absent and empty when the JSON list is empty.
        /// </summary>
        [DataMember(Name = "plants")]
        public List<PlantConnection> Plants { get; set; }
    }
}
