using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams
{
    /// <summary>
    /// The states of devices in the gateway's stream (header content "states"), as it sends them
    /// when the stream opens.
    /// </summary>
    public class DigitalConceptsJsonStatesTelegram
    {
        public Header header;
        public List<DeviceStateEntry> states;
    }
}
