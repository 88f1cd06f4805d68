/*
 * Carries an alarm indicator's state as a data packet; the PPCID constructor passes eisid on to
 * the SydefenDataPacket base constructor.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class AlarmIndicatorTCDP : SydefenDataPacket
    {
        public AlarmIndicatorTCDP()
        {
        }

        public AlarmIndicatorTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public Definitions.AlarmIndicator.AlarmIndicatorStates AlarmState { get; set; }
    }
}
