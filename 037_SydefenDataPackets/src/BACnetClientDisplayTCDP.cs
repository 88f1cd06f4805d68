using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "BACnetClient-Display" SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class BACnetClientDisplayTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public BACnetClientDisplayTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public BACnetClientDisplayTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if Data is
        /// absent from the payload.
        /// </summary>
        private BACnetClientDisplayPacket _Data = new BACnetClientDisplayPacket();

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets if the editor should be locked for changes and input from the user
        /// </summary>
        [DataMember]
        public bool? LockUsage { get; set; }

        /// <summary>
        /// The setter accepts null, so readers cannot assume Data is present.
        /// </summary>
        [DataMember]
        public BACnetClientDisplayPacket Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        #endregion

        #endregion
    }

}
