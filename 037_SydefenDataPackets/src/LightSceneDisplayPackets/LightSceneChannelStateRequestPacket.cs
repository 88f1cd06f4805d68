/*
 * Defines a serializable request data packet that carries a list of light scene channel packets
 * and a Test string.
 */
using Sydefen.Definitions.IDs;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.LightSceneDisplayPackets
{
    [DataContractAttribute()]
    public class LightSceneChannelStateRequestPacket : SydefenDataPacket
    {
        /// <summary>
        /// This is the only constructor, so every instance needs an ID. Channels stays null until
        /// it is assigned.
        /// </summary>
        public LightSceneChannelStateRequestPacket(PPCID ID)
        {
            this.ID = ID;
        }

        [DataMemberAttribute()]
        public string Test { get; set; }
        [DataMemberAttribute()]
        public List<LightSceneChannelPacket> Channels { get; set; }
    }
}
