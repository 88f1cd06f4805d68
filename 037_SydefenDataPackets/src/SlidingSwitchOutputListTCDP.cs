using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Sliding-Switch" SoftObject
    /// 
    /// The packet contains a list of SlidingSwitchOutputPacket.
    /// 
    /// The "Sliding-Switch" SoftObject will send a single messages to the listening
    /// edge in the sense of all contained items in the list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SlidingSwitchOutputListTCDP : SydefenDataPacket
    {
        #region InstanceCreation



        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public SlidingSwitchOutputListTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public SlidingSwitchOutputListTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if the member is
        /// missing. An empty list is allowed.
        /// </summary>
        private List<SlidingSwitchOutputPacket> _OutputList = new List<SlidingSwitchOutputPacket>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the content of the list
        /// </summary>
        [DataMember]
        public List<SlidingSwitchOutputPacket> OutputList
        {
            // Returns the stored list itself, so callers that change it change this packet.
            get { return _OutputList; }
            set { _OutputList = value; }
        }

        #endregion

        #endregion
    }
}
