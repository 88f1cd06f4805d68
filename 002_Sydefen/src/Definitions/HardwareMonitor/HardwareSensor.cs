using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.HardwareMonitor
{
    /// <summary>
    /// A sensor of the machine's hardware and its values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HardwareSensor
    {
    }
}
