using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts
{
    /// <summary>
    /// The gateway's answer to GET /devices.
    /// </summary>
    public class DigitalConceptsJsonDevices
    {
        public Header header;
        public List<Device> devices;
    }
}
