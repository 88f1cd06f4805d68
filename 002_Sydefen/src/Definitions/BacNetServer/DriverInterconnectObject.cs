using System;
using Sydefen.Definitions.BacNet;

namespace Sydefen.Definitions.BacNetServer
{
    /// <summary>
    /// The value of an object of the BACnet server, as it travels between the server and another
    /// driver (in a DriverConnectNetPacket): the object's type and instance and the value.
    /// </summary>
    [Serializable]
    public class DriverInterconnectObject
    {
        public BacnetObjectTypes ObjectType;

        public uint ObjectInstanceNumber;

        public object Value { get; set; }
    }
}
