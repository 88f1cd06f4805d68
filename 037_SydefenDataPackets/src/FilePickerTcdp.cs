/*
 * Data packet for a file picker that carries a file name and three flags. FileName has no
 * initializer, so it stays null until set, and every flag defaults to false.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract]
    public class FilePickerTCDP : SydefenDataPacket
    {
        public FilePickerTCDP() : base()  { }
        public FilePickerTCDP(PPCID eisid) : base(eisid){ }

        [DataMember]
        public String FileName { get; set; }

        [DataMember]
        public bool UseSaveFileDialog { get; set; }

        [DataMember]
        public bool LockOperation { get; set; }
        
        [DataMember]
        public bool SendFileContent { get; set; }
    }
}
