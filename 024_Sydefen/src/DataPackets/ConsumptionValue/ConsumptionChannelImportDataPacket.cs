/*
 * Carries one channel's import payload as a serializable packet: an identifier, the channel's Guid
 * and a stream holding the content to import.
 */
using Sydefen.Definitions.IDs;
using System;
using System.IO;
using System.Runtime.Serialization;

/////////////////////////////////////////////////////
// 
// 
// Diese Klassen werden ausschließlich zur Übertragung von großen Datenvolumentn benutzt.
//
//
/////////////////////////////////////////////////////
namespace Sydefen.DataPackets.ConsumptionValue
{
    [DataContract]
    public class ConsumptionChannelImportDataPacket
    {
        [DataMember]
        public PPCID ID { get; set; }

        [DataMember]
        public Guid ChannelID { get; set; }

        [DataMember]
        public Stream FileStream { get; set; }

        public ConsumptionChannelImportDataPacket()
        {
        }

        /// <summary>
        /// Sets only the identifier; ChannelID stays Guid.Empty and FileStream stays null until the
        /// caller assigns them.
        /// </summary>
        public ConsumptionChannelImportDataPacket(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
