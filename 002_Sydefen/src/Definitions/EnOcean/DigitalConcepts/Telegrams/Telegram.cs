using System.Collections.Generic;

namespace Sydefen.Definitions.EnOcean.DigitalConcepts.Telegrams
{
    /// <summary>
    /// The device a telegram comes from and the values of its functions.
    /// </summary>
    public class Telegram
    {
        public string deviceId;
        public List<DigitalConceptsJsonFunction> functions = new List<DigitalConceptsJsonFunction>();
    }
}
