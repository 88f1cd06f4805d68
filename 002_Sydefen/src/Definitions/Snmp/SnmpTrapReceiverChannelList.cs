using System.Collections.Generic;

namespace Sydefen.Definitions.Snmp
{
    /// <summary>
    /// The trap receiver's channels, by name.
    /// </summary>
    public class SnmpTrapReceiverChannelList : Dictionary<string, SnmpTrapReceiverChannel>
    {
    }
}
