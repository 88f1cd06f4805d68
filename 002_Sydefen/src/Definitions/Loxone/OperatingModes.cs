using System.Collections.Generic;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The operating modes of the structure file: a mode's number to its name.
    /// </summary>
    public class OperatingModes
    {
        public Dictionary<string, object> Modes { get; set; } = new Dictionary<string, object>();
    }
}
