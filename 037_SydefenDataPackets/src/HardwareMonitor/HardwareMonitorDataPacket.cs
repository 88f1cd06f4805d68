/*
 * Defines a serializable hardware monitor data packet holding an action, a hardware state string
 * and a list of sensor values. Nothing here fills SensorValueList, so it stays null until a caller
 * assigns it.
 */
using Sydefen.Definitions.HardwareMonitor;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.HardwareMonitor
{
    [DataContractAttribute()]
    public class HardwareMonitorDataPacket : SydefenDataPacket
    {
        [DataMemberAttribute()]
        public HwMonitorPacketAction Action { get; set; }
        [DataMemberAttribute()]
        public string HardwareState { get; set; }
        [DataMemberAttribute()]
        public SensorList SensorValueList { get; set; }
        SensorList _SensorValueList = new SensorList();
        public HardwareMonitorDataPacket() { }

        public HardwareMonitorDataPacket(PPCID eisid) => ID = eisid;
    }


}
