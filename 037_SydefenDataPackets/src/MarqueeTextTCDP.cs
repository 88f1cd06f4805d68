using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used to communicate with "Marquee Text" SoftObject.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MarqueeTextTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public MarqueeTextTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public MarqueeTextTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if Data is
        /// absent from the payload.
        /// </summary>
        private MarqueeTextMessagePacket _Data = new MarqueeTextMessagePacket();

        #endregion

        #region Properties

        /// <summary>
        /// The setter accepts null, so readers cannot assume Data is present.
        /// </summary>
        [DataMember]
        public MarqueeTextMessagePacket Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        #endregion

        #endregion
    }

}
