/*
 * Carries one DALI device's state in a serializable data packet: the device itself, the records of
 * its last two tests and last battery request, and the channel groups it belongs to. The records
 * and the device are stored as they are given, with no checks. The constructor that takes a PPCID
 * passes it to the base data packet constructor.
 */
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.DaliEmergency
{
    [DataContractAttribute()]
    public class DaliDeviceTcdp : SydefenDataPacket
    {
        DaliDBRecord _LastFtTestRecord;
        [DataMemberAttribute()]
        public DaliDBRecord LastFtTestRecord
        {
            get
            {
                return this._LastFtTestRecord;
            }
            set
            {
                this._LastFtTestRecord = value;
            }
        }

        DaliDBRecord _LastDurTestRecord;
        [DataMemberAttribute()]
        public DaliDBRecord LastDurTestRecord
        {
            get
            {
                return this._LastDurTestRecord;
            }
            set
            {
                this._LastDurTestRecord = value;
            }
        }

        [DataMemberAttribute()]
        public DaliDBRecord LastBatteryRequestRecord { get; set; }





        DaliChannel _DaliDevice;
        [DataMemberAttribute()]
        public DaliChannel DaliDevice
        {
            get
            {
                return this._DaliDevice;
            }
            set
            {
                this._DaliDevice = value;
            }
        }

        [DataMemberAttribute()]
        public List<byte> ChannelGroups { get { return _ChannelGroups; } set { _ChannelGroups = value; } }
        /// <summary>
        /// Starts as an empty list for objects built with new. A DataContract serializer does not
        /// run field initializers, so a received packet holds only what the sender serialized, and
        /// null if the list was not sent.
        /// </summary>
        List<byte> _ChannelGroups = new List<byte>();

		public DaliDeviceTcdp() { }
		/// <summary>
		/// Hands the ID to the base class instead of assigning the ID property, as some sibling
		/// packets do.
		/// </summary>
		public DaliDeviceTcdp(PPCID ID) : base(ID) { }
	}



}
