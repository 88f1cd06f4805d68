/*
 * Command packet carrying one MultiStateFanSwitchState through an explicit backing field. The
 * value keeps its type's default until the setter runs.
 */
using Sydefen.Definitions.MultiStateFanSwitch;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class MultiStateFanSwitchCommandPacket : SydefenCommandPacket
    {
        MultiStateFanSwitchState _SwitchState;

        [DataMember]
        public MultiStateFanSwitchState SwitchState
        {
            get { return _SwitchState; }
            set { _SwitchState = value; }
        }
    }
}
