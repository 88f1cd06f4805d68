using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterChannelsTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public PlotterChannelsTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PlotterChannelsTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// The member name is spelled "AcutalData" and that spelling is part of the contract.
        /// Renaming it changes the wire name.
        /// </summary>
        private List<PlotterDataRecord> _AcutalData = new List<PlotterDataRecord>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of the current data
        /// </summary>
        [DataMember]
        public List<PlotterDataRecord> AcutalData
        {
            // Returns the stored list itself, so callers that change it change this packet. It is
            // null after deserialization if the member is missing.
            get { return _AcutalData; }
            set { _AcutalData = value; }
        }

        #endregion

        #endregion
    }
}
