/*
 * Command packet carrying a single HandAutomaticSwitchState. When unset, it holds that enum's zero
 * value.
 */
using Sydefen.Definitions.HandAutomaticSwitch;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class HandAutomaticSwitchCommandPacket : SydefenCommandPacket
    {
        [DataMember]
        public HandAutomaticSwitchState SwitchState { get; set; }
    }

}
