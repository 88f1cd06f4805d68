/*
 * Pairs a sensor's number with its deserialized JSON data.
 */
namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class Sensor
    {
        public JsonSensor SensorData;
        public int Number;
    }
}
