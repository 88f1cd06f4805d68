using System.Collections.Generic;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The weather server of the structure file: its states (name to state UUID), the formats of
    /// its values and the texts of the weather types.
    /// </summary>
    public class WeatherServer
    {
        public Dictionary<string, object> States { get; set; } = new Dictionary<string, object>();

        public Dictionary<string, object> Format { get; set; } = new Dictionary<string, object>();

        public Dictionary<string, object> WeatherTypeTexts { get; set; } = new Dictionary<string, object>();
    }
}
