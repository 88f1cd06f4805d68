using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Data packet that should be used with the LightSceneDisplay SoftObject
    /// </summary>
    [Serializable]
    [DataContract]
    public class LightSceneDisplayTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Parameterless constructor for serializers. The contract serializer does not run it when
        /// reading a packet.
        /// </summary>
        public LightSceneDisplayTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eisid">PPCID of the data packet</param>
        public LightSceneDisplayTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        /// <summary>
        /// List of light scene channels to be set in light scene objects
        /// </summary>
        [DataMember]
        public List<LightSceneChannelPacket> Channels { get; set; }

        /// <summary>
        /// List of light scene scenarios to be set in light scene objects
        /// </summary>
        [DataMember]
        public List<LightSceneScenarioPacket> LightScenes { get; set; }
		
		/// <summary>
        /// Gets or sets if the packet is a channel refresh packet
        /// </summary>
        [DataMember]
        public bool IsChannelRefreshPacket { get; set; } = false;

        #endregion

        #endregion
    }
}
