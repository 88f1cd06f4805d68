/*
 * Deserialized shape of one sensor, with a loosely typed state and a config whose fields are
 * nullable.
 */
namespace Sydefen.ComponentUtils.ZigbeeLightLink
{
    public class JsonSensor
    {
        public string name { get; set; }
        public string type { get; set; }
        public string modelid { get; set; }
        public string manufacturername { get; set; }
        public string swversion { get; set; }
        public string uniqueid { get; set; }
        /// <summary>
        /// Typed as object because its shape is not fixed here.
        /// </summary>
        public object state { get; set; }
        public SensorConfig config { get; set; }
    }

    public class SensorConfig
    {
        /// <summary>
        /// Null means the field was absent from the JSON.
        /// </summary>
        public bool? on { get; set; }
        public int? battery { get; set; }
        public bool? reachable { get; set; }
    }
}
