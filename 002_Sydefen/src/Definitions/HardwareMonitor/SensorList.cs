using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.HardwareMonitor
{
    /// <summary>
    /// The sensors of the machine's hardware.
    /// </summary>
    [Serializable]
    public class SensorList : List<HardwareSensor>, ICloneable
    {
        /// <summary>
        /// A list of the same sensors (a snapshot of the list, not of the sensors).
        /// </summary>
        public object Clone()
        {
            SensorList copy = new SensorList();
            copy.AddRange(this);
            return copy;
        }
    }
}
