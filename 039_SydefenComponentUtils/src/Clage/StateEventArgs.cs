using System;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// A state answer of the home server: the device list (DevicesResponse) or a heater's state (DeviceStateResponse), with the answer's text.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        public object state;
        public string response;
    }
}
