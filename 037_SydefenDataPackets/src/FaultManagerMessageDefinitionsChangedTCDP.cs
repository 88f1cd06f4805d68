using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet that should be used with the "Fault-Manager" SoftObject.
    /// 
    /// Contains a list of <see cref="FaultManagerMessageDefinitionPacket"/>.
    /// </summary>
    [DataContract]
    public class FaultManagerMessageDefinitionsChangedTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public FaultManagerMessageDefinitionsChangedTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public FaultManagerMessageDefinitionsChangedTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// True if this is the first batch of Message Definitions
        /// </summary>
        [DataMember]
        public bool FirstBatch { get; set; }

        /// <summary>
        /// The list of the Packets that represent the new Message Defintions.
        /// </summary>
        [DataMember]
        public List<FaultManagerMessageDefinitionPacket> MessageDefinitions { get; set; }

        /// <summary>
        /// Signals the last batch of definitions. FirstBatch and Finished can both be true when
        /// everything fits in one batch. MessageDefinitions has no initializer, so it may be null
        /// on any batch.
        /// </summary>
        [DataMember]
        public bool Finished { get; set; }

        #endregion

        #endregion

    }
}
