using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view to request live data
    /// </summary>
    [DataContract]
    public class PlotterLiveDataRequestTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public PlotterLiveDataRequestTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Defaults to 0. No range is enforced here.
        /// </summary>
        private int _BufferSize;

        #endregion

        #region Properties

        [DataMember]
        public int BufferSize
        {
            get { return _BufferSize; }
            set { _BufferSize = value; }
        }

        #endregion

        #endregion
    }
}
