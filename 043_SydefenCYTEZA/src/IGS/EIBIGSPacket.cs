/*
 * Builds a fixed-layout group-value packet around an EMI2 data indication. The inner telegram can
 * be returned as bytes or as a hex string. The constructor fills a 14-byte header and appends the
 * values, merging the request/response flag into the first value byte.
 */
using System;
using Sydefen.Utils;

namespace Sydefen.CYTEZA.IGS
{
    public class EIBIGSPacket
    {
        private byte[] _buffer;

        public EIBIGSPacket(bool isRequest, byte[] senderAddr, byte[] groupAddr, byte[] values)
        {
            // senderAddr and groupAddr need at least two bytes each and values at least one; an
            // empty values array throws at index 14.
            _buffer = new byte[14 + values.Length];
            _buffer[0] = 0x10;
            _buffer[1] = 0x06;
            _buffer[2] = 0x00;
            _buffer[3] = (byte)_buffer.Length;

            //----EMI_APDU

            _buffer[4] = 0x02;
            _buffer[5] = 0x01;
            _buffer[6] = 0x29;//data.ind
            _buffer[7] = Convert.ToByte(isRequest ? 0xB0 : 0xBC); // B0 = data.req, B4 = data.con BC=data_ind

            _buffer[8] = senderAddr[0];
            _buffer[9] = senderAddr[1];

            _buffer[10] = groupAddr[0];
            _buffer[11] = groupAddr[1];

            // The low nibble holds the number of values; for example, two values give 0xD2.
            _buffer[12] = (byte)(0xD0 + values.Length);
            _buffer[13] = 0x00;

            byte isRequestByte = (byte)(isRequest ? 0x00 : 0x80);

            // For a response, bit 7 of the first data byte is set; for a request, the byte is left
            // as given.
            _buffer[14] = (byte)(isRequestByte | values[0]);
            for (int i = 1; i < values.Length; ++i)
            {
                _buffer[14 + i] = (byte)values[i];
            }
        }

        public byte[] Buffer { get { return _buffer; } }

        public byte[] GetEmi2Telegram()
        {
            // The EMI2 telegram starts at byte 6 with the code 0x29 and runs to the end of the
            // buffer.
            const int iStart = 6;	// start within _buffer

            int iLength = _buffer.GetLength(0) - iStart;
            byte[] bytes = ByteArrayFunctions.GetByteArray(_buffer, iStart, iLength);
            return bytes;
        }

        public string GetRawTelegram()
        {
            return ByteArrayFunctions.ByteArrayToHexString(_buffer, 6, _buffer.GetLength(0) - 6);
        }
    }
}
