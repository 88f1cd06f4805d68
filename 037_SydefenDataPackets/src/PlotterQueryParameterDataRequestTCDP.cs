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
    [Serializable]
    [DataContract]
    public class PlotterQueryParameterDataRequestTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Only a PPCID constructor exists. The contract serializer does not need a parameterless
        /// one.
        /// </summary>
        public PlotterQueryParameterDataRequestTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// Defaults to null, and BufferSize defaults to 0. Neither is validated here.
        /// </summary>
        [DataMember]
        public Definitions.Plotter.QueryParameter Parameter { get; set; }

        [DataMember]
        public int BufferSize { get; set; }

        #endregion

        #endregion
    }
}
