using System;

namespace Sydefen.Utils.PowerShade
{
    /// <summary>
    /// Frame checksum of the shade gateway. No file states the polynomial, so this is the standard
    /// CRC-16 the name implies (CRC-16/ARC: polynomial 0x8005, bit-reflected as 0xA001, no final
    /// XOR), started from the caller's seed and run over the first <c>length</c> bytes of data.
    /// </summary>
    public static class Crc
    {
        public static UInt16 CRC16(UInt16 seed, byte[] data, UInt16 length)
        {
            UInt16 crc = seed;
            for (int i = 0; i < length && i < data.Length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (UInt16)((crc >> 1) ^ 0xA001) : (UInt16)(crc >> 1);
            }
            return crc;
        }
    }
}
