/*
 * Carries recorded history for the Plotter view as a list of PlotterChannelPoints, one serialized
 * member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view
    /// 
    /// Contains the recorded history data.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterArchivTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// This is the only constructor, so every packet needs a PPCID.
        /// </summary>
        public PlotterArchivTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Starts as an empty list rather than null, so points can be added at once; assigning null
        /// through the setter removes that guarantee.
        /// </summary>
        private List<PlotterChannelPoints> _PlotterChannelPointList = new List<PlotterChannelPoints>();

        #endregion


        #region Properties

        [DataMember]
        public List<PlotterChannelPoints> PlotterChannelPointList
        {
            get { return _PlotterChannelPointList; }
            set { _PlotterChannelPointList = value; }
        }

        #endregion

        #endregion
    }
}
