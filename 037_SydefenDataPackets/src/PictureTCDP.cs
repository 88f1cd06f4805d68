/*
 * Data packet for a picture component that carries the image URL and a NoCaching flag.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class PictureTCDP : SydefenDataPacket
    {
        public PictureTCDP()
        {
        }

        public PictureTCDP(PPCID eisid) : base(eisid)
        {
        }

        [DataMember]
        public bool NoCaching { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }
    }
}
