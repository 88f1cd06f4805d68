using System.Collections.Generic;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The run-time state of a device the BACnet client talks to (the client component, and the
    /// channel editor for the settings it applies to all channels of a device): its configuration, its
    /// channels by key, whether it answers and is subscribed or being polled, where it was
    /// found (BacnetDeviceObject: set by its I-Am) and how its values are read.
    /// </summary>
    public class BacnetDevice
    {
        public BacNetClientDevice DeviceChannel { get; set; } = new BacNetClientDevice();
        public Dictionary<string, BacNetClientChannel> Objects { get; } = new Dictionary<string, BacNetClientChannel>();
        public BacNetClientChannel StatusObject { get; set; }
        public object BacnetDeviceObject { get; set; }
        public bool? Online { get; set; }
        public bool? ReachedSinceLastCheck { get; set; }
        public bool? Subscribed { get; set; }
        public bool SubscriptionRunning { get; set; }
        public bool IsCurrentlyPolled { get; set; }
        public ValueUpdateTypes UpdateType { get; set; } = ValueUpdateTypes.undefined;
        public int UpdateInterval { get; set; } = -1;
        public int Priority { get; set; } = -1;
    }
}
