using System;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.BacNetClient
{
    /// <summary>
    /// The value of an object of a device the BACnet client reads, as it travels between the
    /// client and another driver (in a DriverConnectNetPacket): the device, the object's type and
    /// instance and the value.
    /// </summary>
    [Serializable]
    public class DriverInterconnectObject
    {
        public uint DeviceInstanceNumber;

        public BacnetObjectTypes ObjectType;

        public uint ObjectInstanceNumber;

        public object Value { get; set; }
    }
}
