/*
 * Data packet for a door phone that carries a phone line list, a state packet and a flag that asks
 * for the state.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.VoIP;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{

    [Serializable]
    [DataContract]
    public class DoorPhoneTCDP : SydefenDataPacket
    {
        /// <summary>
        /// The data member is this backing field, not StatePacket, and its initializer gives each
        /// object built by a constructor its own DoorPhoneStatePacket.
        /// </summary>
        [DataMember]
        private DoorPhoneStatePacket _StatePacket = new DoorPhoneStatePacket();
        

        public DoorPhoneTCDP()
        {
        }

        public DoorPhoneTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public SydefenSIPPhoneLineList PhoneLineList { get; set; }
        public DoorPhoneStatePacket StatePacket { 
            get { return _StatePacket; }
            set { _StatePacket = value; }
        }
        [DataMember]
        public bool StateRequest { get; set; }
    }
}
