/*
 * Provides static helpers that append integers to an ArrayList of boxed bytes and consume them
 * from its front. Every Get method removes the bytes it reads, so successive calls walk the packet
 * in order. Errors while reading, such as an empty list, are traced and rethrown as
 * ApplicationException; bytes removed before the failure stay removed.
 */
using System;
using System.Collections;


namespace Sydefen.CYTEZA.Eibnet
{
    /// <summary>
    /// CProtocolRep offers methods to append and remove unsigned values and sizes
    /// to and from an opaque byte packet stream.
    /// 
    /// a) Add( Packet, nValue, nSize )         // writes nSize bytes, most significant byte first
    /// b) AddSize( Packet, nSize )             // uses 1 or 3 bytes, depending on value of nSize
    /// c) GetSize( Packet )                    // 1 or 3 bytes, depending on first byte value
    /// d) GetByte / GetInt / GetUint / GetUshort  // read values, most significant byte first
    /// e) GetUintLE                            // read value, least significant byte first
    /// f) PatchZero( Packet, nSize )           // append nSize zero bytes
    /// </summary>
    public class CProtocolRep
    {

        /// <summary>
        /// A negative value is replaced by int.MaxValue, so -1 written with nSize 2 yields 0xFF
        /// 0xFF. The value then goes through the unsigned overload.
        /// </summary>
        public static void Add(ref ArrayList Packet, int nIntValue, int nSize)
        {
            if (nIntValue < 0)
            {
                nIntValue = int.MaxValue;
            }
            Add(ref Packet, Convert.ToUInt32(nIntValue), nSize);
        }
        /// <summary>
        /// nSize counts trailing bytes and -1 means all four; values above 4 also write four bytes,
        /// and 0 or below -1 write none. Higher bytes are dropped, so 0x12345678 with nSize 2
        /// writes 0x56, 0x78.
        /// </summary>
        public static void Add(ref ArrayList Packet, UInt32 dwValue, int nSize)
        {
            if ((nSize == -1) || (nSize > 3))
            {
                Packet.Add(Convert.ToByte((dwValue & 0xFF000000) >> 24));

            }
            if ((nSize == -1) || (nSize > 2))
            {
                Packet.Add(Convert.ToByte((dwValue & 0x00FF0000) >> 16));
            }
            if ((nSize == -1) || (nSize > 1))
            {
                Packet.Add(Convert.ToByte((dwValue & 0x0000FF00) >> 8));
            }
            if ((nSize == -1) || (nSize > 0))
            {
                Packet.Add(Convert.ToByte((dwValue & 0x000000FF)));
            }
        }
        /// <summary>
        /// Two-byte variant with the same nSize rule: 2 or more, or -1, writes both bytes; 1 writes
        /// only the low byte.
        /// </summary>
        public static void Add(ref ArrayList Packet, UInt16 nIntValue, int nSize)
        {
            if ((nSize == -1) || (nSize > 1))
            {
                Packet.Add(Convert.ToByte((nIntValue & 0xFF00) >> 8));
            }
            if ((nSize == -1) || (nSize > 0))
            {
                Packet.Add(Convert.ToByte((nIntValue & 0x00FF)));
            }
        }

        /// <summary>
        /// Values below 252 take one byte; larger ones write the 255 marker and then the low 16
        /// bits most significant first. For example, 300 gives 0xFF 0x01 0x2C, and 70000 keeps only
        /// 0x1170. A negative value keeps only its low byte.
        /// </summary>
        public static void AddSize(ref ArrayList Packet, int nSizeValue)
        {
            if (nSizeValue < 252)
            {
                Packet.Add(Convert.ToByte((nSizeValue & 0x00FF)));
            }
            else
            {
                Packet.Add((byte)255);
                Add(ref Packet, nSizeValue, 2);
            }
        }

        /// <summary>
        /// Takes and removes the first element. An empty list, or an element that is not a boxed
        /// byte, throws inside the try and is rethrown wrapped.
        /// </summary>
        public static byte GetByte(ref ArrayList Packet)
        {
            byte byRet = 0;
            try
            {
                byRet = (byte)Packet[0];
                Packet.RemoveAt(0);
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("GetByte conversion error" + E.ToString());
                throw new ApplicationException("GetByte conversion error", E);
            }
            return byRet;
        }


        /// <summary>
        /// Convert.ToInt32 throws OverflowException for results above int.MaxValue, so four bytes
        /// starting with 0x80 or higher fail here.
        /// </summary>
        public static int GetInt(ref ArrayList Packet, int nSize)
        {
            uint dwResult = 0;
            dwResult = GetUint(ref Packet, nSize);
            return Convert.ToInt32(dwResult);
        }


        /// <summary>
        /// Bytes are read most significant first into the low end when nSize is under 4. For
        /// example, 0x01 0x02 with nSize 2 gives nByte1 = 1 and nByte0 = 2, so the result is 258.
        /// </summary>
        public static uint GetUint(ref ArrayList Packet, int nSize)
        {
            byte nByte0 = 0;
            byte nByte1 = 0;
            byte nByte2 = 0;
            byte nByte3 = 0;
            try
            {
                if ((nSize == -1) || (nSize > 3))
                {
                    nByte3 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 2))
                {
                    nByte2 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 1))
                {
                    nByte1 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 0))
                {
                    nByte0 = GetByte(ref Packet);
                }
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("CProtocolRep::Get conversion error" + E.ToString());
                throw new ApplicationException("CProtocolRep::Get conversion error", E);
            }
            return Convert.ToUInt32(nByte0) + 256 * Convert.ToUInt32(nByte1) + 65536 * Convert.ToUInt32(nByte2) + 16777216 * Convert.ToUInt32(nByte3);
        }

        /// <summary>
        /// Bytes are placed in reverse weight and the sum is then shifted right to drop the unused
        /// low positions. For example, 0x01 0x02 with nSize 2 builds 0x02010000, and shifting right
        /// by 16 gives 0x0201 = 513.
        /// </summary>
        public static uint GetUintLE(ref ArrayList Packet, int nSize)
        {
            byte nByte0 = 0;
            byte nByte1 = 0;
            byte nByte2 = 0;
            byte nByte3 = 0;
            try
            {
                if ((nSize == -1) || (nSize > 3))
                {
                    nByte3 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 2))
                {
                    nByte2 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 1))
                {
                    nByte1 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 0))
                {
                    nByte0 = GetByte(ref Packet);
                }
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("CProtocolRep::Get conversion error" + E.ToString());
                throw new ApplicationException("CProtocolRep::Get conversion error", E);
            }
            uint dwResult = Convert.ToUInt32(nByte3) + 256 * Convert.ToUInt32(nByte2) + 65536 * Convert.ToUInt32(nByte1) + 16777216 * Convert.ToUInt32(nByte0);
            if ((nSize != -1) && (nSize < 4))
            {
                dwResult >>= 8 * (4 - nSize);
            }
            return dwResult;
        }

        /// <summary>
        /// Reads big-endian like GetUint but into 16 bits. An nSize of 1 reads one byte as the low
        /// byte, and an nSize of 0 reads nothing and returns 0.
        /// </summary>
        public static UInt16 GetUshort(ref ArrayList Packet, int nSize)
        {
            byte nByte0 = 0;
            byte nByte1 = 0;
            try
            {
                if ((nSize == -1) || (nSize > 1))
                {
                    nByte1 = GetByte(ref Packet);
                }
                if ((nSize == -1) || (nSize > 0))
                {
                    nByte0 = GetByte(ref Packet);
                }
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("CProtocolRep::Get conversion error" + E.ToString());
                throw new ApplicationException("CProtocolRep::Get conversion error", E);
            }
            return Convert.ToUInt16(Convert.ToUInt16(nByte0) + Convert.ToUInt16(256 * Convert.ToUInt16(nByte1)));
        }

        /// <summary>
        /// Reverses AddSize: a first byte of 0 to 254 is the size itself, and 255 means the next
        /// two bytes hold it. For example, 0xFF 0x01 0x2C gives 300.
        /// </summary>
        public static int GetSize(ref ArrayList Packet)
        {
            int nSize = 0;
            try
            {
                byte nFirstByte = GetByte(ref Packet);
                if (nFirstByte < 255)           // differs from documentation: chapter 2.1 say when greater or equal 252 use two bytes.
                {
                    nSize = Convert.ToInt32(nFirstByte);
                }
                else
                {
                    byte nSecondByte = GetByte(ref Packet);
                    byte nThirdByte = GetByte(ref Packet);
                    nSize = Convert.ToInt32(nThirdByte) + (256 * Convert.ToInt32(nSecondByte));
                }
            }
            catch (Exception E)
            {
                Sydefen.Definitions.SimpleTrace.Error("GetSize: Conversion error" + E.ToString());
                throw new ApplicationException("GetSize: Conversion error", E);
            }
            return nSize;
        }

        /// <summary>
        /// Zero or negative nSize appends nothing.
        /// </summary>
        public static void PatchZero(ref ArrayList Packet, int nSize)
        {
            for (int i = 0; i < nSize; i++)
            {
                Packet.Add((byte)0);
            }
        }

    }
}
