/*
 * Builds a fixed 64-byte buffer with an 11-byte header and the caller's body copied after it,
 * exposed through Bytes.
 */
using Sydefen.Definitions;

namespace Sydefen.CYTEZA.Eibnet
{
    public class EIBEibnetPacket
    {
        protected byte[] _Bytes;

        public EIBEibnetPacket(byte protocolId, byte emiId, byte[] body)
        {
            // The buffer is always 64 bytes, so any bytes past 11 + body.Length stay zero. A body
            // longer than 53 bytes overruns it, and the copy loop throws IndexOutOfRangeException.
            _Bytes = new byte[64];

            _Bytes[0] = 1; // always 1
            _Bytes[1] = 0x13; // always 0x13
            // A 4-byte body gives 12 here and 4 at offset 6.
            _Bytes[2] = (byte)(body.Length + 8);
            _Bytes[3] = 0;
            _Bytes[4] = 0x08;
            _Bytes[5] = 0;
            _Bytes[6] = (byte)(body.Length);
            _Bytes[7] = protocolId;
            _Bytes[8] = emiId;
            _Bytes[9] = 0;
            _Bytes[10] = 0;

            for (int i = 0; i < body.Length; i++)
            {
                _Bytes[11 + i] = body[i];
            }
        }

        public byte[] Bytes
        {
            get
            {
                // Returns the internal array itself, so a caller's writes change this packet.
                return _Bytes;
            }
        }

    }
}
