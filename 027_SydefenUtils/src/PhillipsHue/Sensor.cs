namespace Sydefen.Utils.PhillipsHue
{
    /// <summary>
    /// Class represents a SensorNode with it's data
    /// </summary>
    public class Sensor
    {
        /// <summary>
        /// Number is filled in separately from SensorData.
        /// </summary>
        public JsonSensor SensorData;
        public int Number;
        public Sensor(){}
    }
}
