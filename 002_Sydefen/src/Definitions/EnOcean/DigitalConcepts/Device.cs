using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// A device the gateway knows: its id, friendly name and equipment profiles.
    /// </summary>
    public class Device
    {
        public string deviceId;
        public string friendlyId;
        public List<DeviceEep> eeps = new List<DeviceEep>();
    }
}
