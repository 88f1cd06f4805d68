using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Smile" view
    /// </summary>
    [Serializable]
    [DataContract]
    public class SmileTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public SmileTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public SmileTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// Holds the default value of SmileComponentIndex until it is set.
        /// </summary>
        private Definitions.SmileComponentIndex _StateIndex;

        #endregion

        #region Properties
        [DataMember]
        public Definitions.SmileComponentIndex StateIndex
        {
            get { return _StateIndex; }
            set { _StateIndex = value; }
        }

        #endregion

        #endregion
    }
}
