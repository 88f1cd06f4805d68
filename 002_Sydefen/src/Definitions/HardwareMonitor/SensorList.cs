using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.HardwareMonitor
{
    /// <summary>
    /// The sensors of the machine's hardware.
    /// </summary>
    [Serializable]
    public class SensorList : List<HardwareSensor>
    {
    }
}
