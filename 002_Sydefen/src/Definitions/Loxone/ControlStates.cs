using System.Collections.Generic;

namespace Sydefen.Definitions.Loxone
{
    /// <summary>
    /// The states of a control of the structure file: a state's name to its state UUID (text) or
    /// to a list of UUIDs.
    /// </summary>
    public class ControlStates
    {
        public Dictionary<string, object> States { get; set; } = new Dictionary<string, object>();
    }
}
