/*
 * Data packet for an MJPEG decoder component: it carries the type of data sent, a start/stop flag,
 * camera settings, a snapshot path, and a snapshot trigger held as a string.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class MJpegDecoderTCDP : SydefenDataPacket
    {
        public MJpegDecoderTCDP()
        {
        }

        public MJpegDecoderTCDP(PPCID eisid) : base(eisid)
        {
        }
        
        [DataMember]
        public SendedData DataTypeSended { get; set; }

        [DataMember]
        public bool StartStop { get; set; }

        [DataMember]
        public MJpegDecoder.CameraSetting Setting { get; set; }

        [DataMember]
        public string SnapshotPath { get; set; }

        [DataMember]
        public string TriggerSnapshot { get; set; }
    }
}
