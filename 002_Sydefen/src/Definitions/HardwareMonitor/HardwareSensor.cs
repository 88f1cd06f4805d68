using System;
using System.Runtime.Serialization;
using LibreHardwareMonitor.Hardware;

namespace Sydefen.Definitions.HardwareMonitor
{
    /// <summary>
    /// A sensor of the machine's hardware and its values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HardwareSensor
    {
        [DataMember]
        public HardwareType HwType { get; set; }

        [DataMember]
        public string HwName { get; set; }

        [DataMember]
        public SensorType HardwareSensorType { get; set; }

        [DataMember]
        public string HardwareSensorName { get; set; }

        /// <summary>
        /// Current, lowest and highest value, as numbers and as text with the unit.
        /// </summary>
        [DataMember]
        public double dHardwareSensorValue { get; set; }

        [DataMember]
        public double dHardwareSensorMin { get; set; }

        [DataMember]
        public double dHardwareSensorMax { get; set; }

        [DataMember]
        public string HardwareSensorValue { get; set; }

        [DataMember]
        public string HardwareSensorMin { get; set; }

        [DataMember]
        public string HardwareSensorMax { get; set; }

        [DataMember]
        public string Unit { get; set; }
    }
}
