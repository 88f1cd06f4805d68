/*
 * Converts the dictionary of deserialized sensors, keyed by sensor number, into Sensor wrappers
 * that keep the raw data next to the key.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class JsonSensorList
    {
        public Dictionary<int, JsonSensor> sensors { get; set; }

        /// <summary>
        /// Entries with a null value are skipped. A null sensors dictionary throws before anything
        /// is returned.
        /// </summary>
        public List<Sensor> ConvertToHueSensors()
        {
            List<Sensor> result = new List<Sensor>();

            foreach (int key in sensors.Keys)
            {
                JsonSensor sensor = null;
                sensors.TryGetValue(key, out sensor);
                if (sensor != null)
                {
                    Sensor ha = new Sensor();
                    ha.SensorData = sensor;
                    ha.Number = key;
                    result.Add(ha);
                }
            }

            return result;
        }
    }
}
