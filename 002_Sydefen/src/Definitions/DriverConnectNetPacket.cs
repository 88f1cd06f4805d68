using System;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A value one driver hands to another over their gateway shared property (MQTT, Modbus,
    /// BACnet server, a logger): the name the receiver knows it by, the value, and the sending
    /// component's number.
    /// </summary>
    [Serializable]
    public class DriverConnectNetPacket
    {
        /// <summary>
        /// AutoIncrementID of the sending component.
        /// </summary>
        public uint AutoIdSender { get; set; }

        /// <summary>
        /// Name of the sending component (empty when the sender does not give it).
        /// </summary>
        public string ComponentName { get; set; } = string.Empty;

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
