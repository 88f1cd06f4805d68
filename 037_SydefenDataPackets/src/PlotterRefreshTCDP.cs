using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view
    /// 
    /// Conatains the all data to plot the data to the plotter
    /// </summary>
    [DataContract]
    public class PlotterRefreshTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public PlotterRefreshTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PlotterRefreshTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers
        
        #region Parameters

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if the member is
        /// missing. Channels has no initializer and may always be null.
        /// </summary>
        private List<PlotterChannelPoints> _PlotterChannelPointList = new List<PlotterChannelPoints>();

        #endregion

        #region Properties

        /// <summary>
        /// True if messages are clones of the current signals set as asynchronus
        /// </summary>
        [DataMember]
        public bool IsClone { get; set; }

        /// <summary>
        /// All channels to be plotted
        /// </summary>
        [DataMember]
        public Definitions.Plotter.PlotterChannelList Channels { get; set; }

        /// <summary>
        /// All points to be plotted grouped by the channels they belong to
        /// </summary>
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
