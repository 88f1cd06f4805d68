using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.MaximumMonitor;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used wih the "Maximum Monitor" view
    /// </summary>
    [DataContract]
    public class MaximumMonitorTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public MaximumMonitorTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public MaximumMonitorTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// There is no initializer, so this is null until it is assigned or deserialized.
        /// </summary>
        private MaxWaechterData _MaxWaechterData;

        #endregion

        #region Properties

        [DataMember]
        public MaxWaechterData MaxWaechterData
        {
            get { return _MaxWaechterData; }
            set { _MaxWaechterData = value; }
        }

        #endregion

        #endregion 
    }
}
