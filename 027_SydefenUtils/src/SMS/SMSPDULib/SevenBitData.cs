using System.Collections.Generic;

namespace Sydefen.Utils.SMS.SMSPDULib
{
    /// <summary>
    /// GSM 03.38 packing: septets (one 7-bit code a byte) into octets, 8 septets in 7 octets, the
    /// first septet in the low bits; and back.
    /// </summary>
    public static class SevenBitData
    {
        public static byte[] Encode(byte[] septets)
        {
            List<byte> octets = new List<byte>();
            int buffer = 0;
            int bits = 0;
            foreach (byte septet in septets)
            {
                buffer |= (septet & 0x7F) << bits;
                bits += 7;
                while (bits >= 8)
                {
                    octets.Add((byte)buffer);
                    buffer >>= 8;
                    bits -= 8;
                }
            }
            if (bits > 0)
            {
                octets.Add((byte)buffer);
            }
            return octets.ToArray();
        }

        /// <summary>
        /// The first count septets packed in the octets.
        /// </summary>
        public static byte[] Decode(byte[] octets, int count)
        {
            byte[] septets = new byte[count];
            for (int i = 0; i < count; i++)
            {
                int bit = i * 7;
                int value = octets[bit / 8] >> (bit % 8);
                if (bit % 8 > 1 && bit / 8 + 1 < octets.Length)
                {
                    value |= octets[bit / 8 + 1] << (8 - bit % 8);
                }
                septets[i] = (byte)(value & 0x7F);
            }
            return septets;
        }
    }
}
