/*
 * Data packet derived from SydefenDataPacket whose one data member is TextToEncode; the
 * constructor stores the given PPCID in the inherited ID.
 */
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class QRCodeDataPacket : SydefenDataPacket
	{
        public QRCodeDataPacket(PPCID ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// Text der encoded werden soll
        /// </summary>
        [DataMember()]
        public string TextToEncode { get; set; }
	}
}
