using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Gauge" view
    /// </summary>
    [Serializable]
    [DataContract]
    public class GaugeTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public GaugeTCDP() : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public GaugeTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Properties

        /// <summary>
        /// The current valuie
        /// </summary>
        [DataMember]
        public double Value { get; set; }

        #endregion

        #endregion
    }
}
