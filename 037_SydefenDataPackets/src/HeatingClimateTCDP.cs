using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Heating-Climate-Control" view
    /// </summary>
    [Serializable]
    [DataContract]
    public class HeatingClimateTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public HeatingClimateTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public HeatingClimateTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        /// <summary>
        /// Plain int with 0 as default. No range is enforced here.
        /// </summary>
        [DataMember]
        public int SwitchState { get; set; }
    }
}
