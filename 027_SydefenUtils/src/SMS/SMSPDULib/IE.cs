using System.Collections.Generic;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// A user data header with an application port addressing element (16-bit source and
    /// destination port, IEI 0x05) and, once ReferenceLength is above 1, a concatenation element
    /// (8-bit reference, IEI 0x00) with the part number and count.
    /// </summary>
    public class IE
    {
        public int DestinationPort { get; set; }
        public int SourcePort { get; set; }

        /// <summary>
        /// 1 while no concatenation element is written; 3 (its data length) once it is.
        /// </summary>
        public int ReferenceLength { get; set; } = 1;
        public byte ReferenceNumber { get; set; }
        public int FragmentSequenceNumber { get; set; }
        public int FragmentsQuantity { get; set; }

        /// <summary>
        /// The header with its length octet in front (UDHL).
        /// </summary>
        public byte[] ByteArray
        {
            get
            {
                List<byte> elements = new List<byte> { 0x05, 0x04, (byte)(DestinationPort >> 8), (byte)DestinationPort, (byte)(SourcePort >> 8), (byte)SourcePort };
                if (ReferenceLength > 1)
                {
                    elements.AddRange(new byte[] { 0x00, 0x03, ReferenceNumber, (byte)FragmentsQuantity, (byte)FragmentSequenceNumber });
                }
                elements.Insert(0, (byte)elements.Count);
                return elements.ToArray();
            }
        }
    }
}
