/*
 * Carries fault-manager display data with a time stamp. Clone builds a new packet whose Data comes
 * from the source Data's own Clone method, so a copy can be passed on separately from the
 * original.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet that should be used with the "Fault-Manager" SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class FaultManagerDisplayTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public FaultManagerDisplayTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public FaultManagerDisplayTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        private FaultManagerPacket _Data = new FaultManagerPacket();

        #endregion

        #region Properties

        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public FaultManagerPacket Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// Only ID, ClientID, TimeStamp and Data are set on the new packet; every other inherited
        /// member keeps its default. Data must not be null, since Data.Clone() is called without a
        /// check. A TimeStamp equal to DateTime.MinValue is replaced by MinValue passed through
        /// ToUniversalTime, which gives it the Utc kind; any other stamp is copied unchanged.
        /// </summary>
        public FaultManagerDisplayTCDP Clone()
        {
            return new FaultManagerDisplayTCDP
            {
                ID = this.ID,
                ClientID = this.ClientID,
                TimeStamp = this.TimeStamp != DateTime.MinValue ? TimeStamp : DateTime.MinValue.ToUniversalTime(),
                Data = this.Data.Clone(),
            };
        }

        #endregion

        #endregion
    }
}
