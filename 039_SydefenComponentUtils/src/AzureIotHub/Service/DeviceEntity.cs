using System;

namespace Sydefen.ComponentUtils.AzureIotHub.Service
{
    /// <summary>
    /// A device of the IoT hub's registry as the device list gives it: its ID, whether it is
    /// connected, when it was last active, the messages waiting for it and its connection string.
    /// </summary>
    public class DeviceEntity
    {
        public string Id { get; set; }

        public string ConnectionState { get; set; }

        public DateTime LastActivityTime { get; set; }

        public int CloudToDeviceMessageCount { get; set; }

        public string PrimaryKey { get; set; }

        /// <summary>
        /// The device's connection string (with the protocol gateway when one is given); empty
        /// without details.
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
