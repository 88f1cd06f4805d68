using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams
{
    /// <summary>
    /// The state of one device in a states message: its id and the values of its functions.
    /// </summary>
    public class DeviceStateEntry
    {
        public string deviceId;
        public List<DigitalConceptsJsonFunction> functions = new List<DigitalConceptsJsonFunction>();
    }
}
