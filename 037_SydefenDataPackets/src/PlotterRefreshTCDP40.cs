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
    public class PlotterRefreshTCDP40 : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public PlotterRefreshTCDP40()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PlotterRefreshTCDP40(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Contract member declared as an auto-property among the fields. Defaults to false.
        /// </summary>
        [DataMember]
        public bool IsGetLVResponse { get; set; }

        /// <summary>
        /// Initialized for packets built in code. After deserialization it is null if the member is
        /// missing. Channels has no initializer and may always be null.
        /// </summary>
        private List<PlotterChannelPoints> _PlotterChannelPointList = new List<PlotterChannelPoints>();

        #endregion

        #region Properties

        /// <summary>
        /// All points to be plotted grouped by the channels they belong to
        /// </summary>
        [DataMember]
        public List<PlotterChannelPoints> PlotterChannelPointList
        {
            get { return _PlotterChannelPointList; }
            set { _PlotterChannelPointList = value; }
        }

        /// <summary>
        /// All channels to be plotted
        /// </summary>
        [DataMember]
        public Definitions.Plotter.PlotterChannelList Channels { get; set; }

        /// <summary>
        /// True if messages are clones of the current signals set as asynchronus
        /// </summary>
        [DataMember]
        public bool IsClone { get; set; }

        #endregion

        #endregion
       
    }
}
