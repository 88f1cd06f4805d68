using System.Collections.Generic;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// The user data of an SMS-SUBMIT: its coding, the bytes that go into the PDU (for 7-bit text
    /// one GSM alphabet code a character, else the text's UTF-16 bytes or the binary data), its
    /// length in units of the coding, and the length of a user data header it carries.
    /// </summary>
    public abstract class Message
    {
        public DataEncoding DataEncoding { get; set; }

        public abstract byte[] ByteArray { get; set; }

        /// <summary>
        /// Characters of a text, bytes of binary data.
        /// </summary>
        public abstract int PayloadLength { get; }

        /// <summary>
        /// Septets for 7-bit text, else bytes of ByteArray.
        /// </summary>
        public virtual int MessageLength
        {
            get { return ByteArray.Length; }
        }

        public virtual int HeaderLength
        {
            get { return 0; }
        }

        /// <summary>
        /// The message in parts that each fit one PDU.
        /// </summary>
        public abstract List<Message> SplitMessage();
    }
}
