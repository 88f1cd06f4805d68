using System;

namespace Sydefen.Definitions.Gardena
{
    /// <summary>
    /// An ability of a garden device, named as the cloud's ability type (ToString, which the
    /// component matches against the device's abilities). The editor, the trimmer and the component
    /// name the same ability in three ways; each other name stands for the same ability. Two
    /// abilities are equal by name, so a saved list compares equal to the names here.
    /// </summary>
    [Serializable]
    public class Abilities
    {
        public static readonly Abilities device = new Abilities("device");
        public static readonly Abilities Device_info = device;
        public static readonly Abilities DeviceInfo = device;
        public static readonly Abilities CommonProperties = device;
        public static readonly Abilities gateway = new Abilities("gateway");
        public static readonly Abilities Gateway = gateway;
        public static readonly Abilities battery = new Abilities("battery");
        public static readonly Abilities Battery_power = battery;
        public static readonly Abilities Battery = battery;
        public static readonly Abilities PowerSupplyBattery = battery;
        public static readonly Abilities connection = new Abilities("connection");
        public static readonly Abilities Radio_link = connection;
        public static readonly Abilities Radio = connection;
        public static readonly Abilities sensor = new Abilities("sensor");
        public static readonly Abilities Ambient_temperature_sensor = sensor;
        public static readonly Abilities AmbientTemperatureSensor = sensor;
        public static readonly Abilities AmbientTemperatureSensator = sensor;
        public static readonly Abilities soil_temperature_sensor = new Abilities("soil_temperature_sensor");
        public static readonly Abilities Soil_temperature_sensor = soil_temperature_sensor;
        public static readonly Abilities SoilTemperatureSensor = soil_temperature_sensor;
        public static readonly Abilities SoilTemperatureSensator = soil_temperature_sensor;
        public static readonly Abilities soil_humidity_sensor = new Abilities("soil_humidity_sensor");
        public static readonly Abilities Soil_humidity_sensor = soil_humidity_sensor;
        public static readonly Abilities SoilHumiditySensor = soil_humidity_sensor;
        public static readonly Abilities SoilHumiditySensator = soil_humidity_sensor;
        public static readonly Abilities light_sensor = new Abilities("light_sensor");
        public static readonly Abilities Light_sensor = light_sensor;
        public static readonly Abilities LightSensor = light_sensor;
        public static readonly Abilities LightSensator = light_sensor;
        public static readonly Abilities firmware = new Abilities("firmware");
        public static readonly Abilities Firmware = firmware;
        public static readonly Abilities internal_temperature = new Abilities("internal_temperature");
        public static readonly Abilities Internal_temperature_sensor = internal_temperature;
        public static readonly Abilities InternalTemperatureSensor = internal_temperature;
        public static readonly Abilities InternalTemperature = internal_temperature;
        public static readonly Abilities valve = new Abilities("valve");
        public static readonly Abilities Watering_outlet = valve;
        public static readonly Abilities WaterOutlet = valve;
        public static readonly Abilities mower_control = new Abilities("mower_control");
        public static readonly Abilities RoboticMower = mower_control;
        public static readonly Abilities Mower = mower_control;
        public static readonly Abilities Identification = new Abilities("identification");
        public static readonly Abilities Scheduling = new Abilities("scheduling");

        /// <summary>
        /// For the serializer.
        /// </summary>
        public Abilities()
        {
        }

        private Abilities(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            Abilities other = obj as Abilities;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }
}
