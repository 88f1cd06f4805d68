using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view to update the current data
    /// </summary>
    /// <remarks>
    /// Contains the ID of the channel and the current value
    /// </remarks>
    [Serializable]
    [DataContract]
    public class PlotterLiveDataTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public PlotterLiveDataTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PlotterLiveDataTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion


        #region PublicMembers

        #region Parameters

        private double _Value;
        private bool _FlagChannelSP;
        /// <summary>
        /// Guid.Empty marks a packet not yet tied to a channel.
        /// </summary>
        private Guid _ChannelID = Guid.Empty;

        #endregion

        #region Properties

        [DataMember]
        public double Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        [DataMember]
        public bool FlagChannelSP
        {
            get { return _FlagChannelSP; }
            set { _FlagChannelSP = value; }
        }

        [DataMember]
        public Guid ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; }
        }

        /// <summary>
        /// There is no initializer, so an unset value is DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        #endregion

        #endregion
    }
}
