using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view
    /// 
    /// Is used if a query for chunks of the database should be used.
    /// 
    /// Contains all information about the channel (id of channel, name of the signal net)
    /// which is needed to query it from a specified time to a specified time.
    /// </summary>
    [DataContract]
    public class PlotterArchivDataRequestTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Only a PPCID constructor exists. The contract serializer does not need a parameterless
        /// one.
        /// </summary>
        public PlotterArchivDataRequestTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// Nothing here enforces From &lt;= To, or the Kind of either value.
        /// </summary>
        [DataMember]
        public DateTime PlotterDateTimeFrom { get; set; }

        [DataMember]
        public DateTime PlotterDateTimeTo { get; set; }

        /// <summary>
        /// Declared as object, so whatever is assigned must be a type the contract serializer
        /// knows, or serialization fails.
        /// </summary>
        [DataMember]
        public Object Parameter { get; set; }

        [DataMember]
        public int BufferSize { get; set; }

        #endregion

        #endregion
    }
}
