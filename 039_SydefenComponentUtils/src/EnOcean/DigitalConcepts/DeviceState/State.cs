using System.Collections.Generic;

namespace Sydefen.ComponentUtils.EnOcean.DigitalConcepts.DeviceState
{
    /// <summary>
    /// A state to set on a device: the functions with their new values.
    /// </summary>
    public class State
    {
        public List<Function> functions;
    }
}
