using System;

namespace Sydefen.ComponentUtils.Clage
{
    /// <summary>
    /// The setup of a heater as the home server gave it, with the answer's text.
    /// </summary>
    public class SetupEventArgs : EventArgs
    {
        public string deviceId;
        public DeviceSetupResponse.DeviceSetupResponse setup;
        public string response;
    }
}
