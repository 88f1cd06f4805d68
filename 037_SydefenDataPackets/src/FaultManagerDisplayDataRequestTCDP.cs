using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet that should be used with the "Fault-Manager" SoftObject
    /// </summary>
    [DataContract]
    public class FaultManagerDisplayDataRequestTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public FaultManagerDisplayDataRequestTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public FaultManagerDisplayDataRequestTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// Requested size of the history buffer. It defaults to 0 when not set, and nothing here
        /// checks that it is positive.
        /// </summary>
        [DataMember]
        public int HistoryDataBufferSize { get; set; }

        #endregion

        #endregion

    }
}
