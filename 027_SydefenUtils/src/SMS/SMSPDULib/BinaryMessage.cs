using System.Collections.Generic;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// Binary user data, sent as they are (8-bit coding).
    /// </summary>
    public class BinaryMessage : Message
    {
        public BinaryMessage()
        {
            DataEncoding = DataEncoding.Data8bit;
        }

        public override byte[] ByteArray { get; set; } = new byte[0];

        public override int PayloadLength
        {
            get { return ByteArray.Length; }
        }

        public override List<Message> SplitMessage()
        {
            return new List<Message> { this };
        }
    }
}
