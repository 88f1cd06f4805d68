/*
 * Converts between byte arrays and the fixed-layout binary frames exchanged with the shade gateway
 * over UDP. Every frame is a WB_MSG: an eight-byte header (length, CRC, opcode, sequence, device
 * index, channel-mask flag) followed by a payload area at offset 8. That area can be read as any
 * one of the query or reply structs, depending on the opcode. RawSerializeWBM turns a WB_MSG into
 * bytes for sending, and RawDeserialize builds a WB_MSG from received bytes through unmanaged
 * memory. Pack = 1 throughout means no padding is inserted, so field offsets follow directly from
 * the field sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace Sydefen.Utils.PowerShade
{
    public class PowerShadeFrame
    {
        /// <summary>
        /// Opcode values written to WB_MSG.Op and compared against the Op of replies; the numbering
        /// has gaps, so the values must be kept exactly as listed.
        /// </summary>
        public enum ModelPowerShade : byte
        {
            UART_UDP_GET_SERIAL_NUMBER = 0,
            UART_UDP_SET_LIMIT = 1,
            UART_UDP_GOTO_LIMIT = 2,
            UART_UDP_JOG_UP = 3,
            UART_UDP_JOG_DOWN = 4,
            UART_UDP_JOG_STOP = 5,
            UART_UDP_SET_PAIRING = 6,
            UART_UDP_SET_UNPAIRING = 7,
            UART_UDP_IDENTIFY = 9,
            UART_UDP_SET_POSITION = 26,
            UART_UDP_GET_STATUS = 29,
            WB_MSG_ID_WIRELESS_LINK_FEEDBACK_REQ = 33
        }

        /// <summary>
        /// With Pack = 1 this struct takes 1 + 1 + 4 + 4 = 10 bytes in the payload area.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct SendIdQuery
        {
            public byte Model;
            public byte Pad;
            public uint SerialNumberLOW;
            public uint SerialNumberHIGH;
        }

        /// <summary>
        /// Packed to 13 bytes: one flag byte followed by three 32-bit values with no alignment
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct SetIpSettingsQuery
        {
            public byte Enable_Dhcp;
            public UInt32 IpAddress;
            public UInt32 Subnet;
            public UInt32 Gateway;
        }

        /// <summary>
        /// Packed to 2 + 2 + 2 + 4 = 10 bytes, which is why SetPosition sets the frame's Len to 10.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct SetPositionQuery
        {
            public ushort Mask;
            public ushort Percent;
            public ushort Tilt;
            public uint ChannelMask;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct SetLimitQuery
        {
            public ushort Limit;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct SetDirectionQuery
        {
            public ushort Direction;
        }

        /// <summary>
        /// A status reply read from offset 8 of a received frame; packed, the fields take 36 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct UdpGetStatusReply
        {
            public Int16 CurrentPercent;
            public Int16 CurrentTilt;
            public ushort CurrentMemory;
            public ushort BatteryVoltage;
            public UInt32 Time;
            public UInt32 Cycles;
            public UInt32 Stalls;
            public Int16 Temperature;
            public UInt32 Light;
            public Int16 Current;
            public UInt32 RawPercent;
            public UInt32 RawTilt;
        }

        /// <summary>
        /// Serial-number reply; GetSerial joins SerialNumberLOW and SerialNumberHIGH for the
        /// gateway and reads DeviceId_RF for any other device index.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct UdpGetSerialNumberReply
        {
            public byte Model;
            public byte Pad1;
            public byte Pad2;
            public byte Direction;
            public UInt32 SerialNumberLOW;
            public UInt32 SerialNumberHIGH;
            public UInt32 DeviceId_RF;
            public byte Dhcp_Enabled;
            public UInt32 IpAddress;
            public UInt32 Subnet;
            public UInt32 Gateway;

            /// <summary>
            /// A fixed-size inline buffer, so the struct needs an unsafe context and is marshalled
            /// as 50 bytes in place rather than as a reference.
            /// </summary>
            public unsafe fixed byte ServerHostname[50];
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct UdpTestCommandQuery
        {
            public byte Command;
            public unsafe fixed byte Data[120];
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct UdpGetPoeDebugInfoQuery
        {
            public byte ClientState;
            public byte MotorState;
            public byte ETH_TX_BufferOverflow;
            public byte ETH_RX_BufferOverflow;
            public byte PositionFunctionCase;
            public byte DryContactState;
            public byte Direction;
            public byte WDT_Tripped;
            public UInt16 BatteryVoltage;
            public Int16 TargetPercentInput;
            public Int16 CurrentPositionPercent;
            public Int16 MotorDutyCycle;
            public int Hall_Count;
            public int EndStopTOP;
            public int EndStopBOTTOM;
            public int TargetHallCount;
            public int HallToMove;
            public UInt32 VelocityRPM;
            public UInt32 DesiredRPM;
            public Single ThermistorTemp;
            public Single MotorCurrent;
            public unsafe fixed byte ErrorList[50];
        }

        /// <summary>
        /// Untyped view of the payload area, covering the same bytes as the typed views.
        /// </summary>
        public struct UdpPayload
        {
            public unsafe fixed byte Payload[122];
        }

        [Serializable]
        public struct UdpGenericResponse
        {
            public UInt32 Result;
        }

        /// <summary>
        /// A class with explicit layout, so the marshaller copies its fields directly to and from
        /// unmanaged memory. All payload fields share offset 8, so assigning one of them changes
        /// the bytes that every other view reads.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Explicit, Size = 128, Pack = 1)]
        public class WB_MSG
        {
            /// <summary>
            /// Payload length only, not counting the eight header bytes; SendCommand transmits Len
            /// + 8 bytes and checksums over Len + 4.
            /// </summary>
            [FieldOffset(0)]
            public ushort Len;
            /// <summary>
            /// Left at zero for the first serialization; SendCommand then fills it in and
            /// serializes again.
            /// </summary>
            [FieldOffset(2)]
            public ushort CRC;
            [FieldOffset(4)]
            public byte Op;
            /// <summary>
            /// Set by SendCommand from a wrapping byte counter; Receive uses it to match a reply to
            /// the request that is waiting for it.
            /// </summary>
            [FieldOffset(5)]
            public byte Sequence;
            [FieldOffset(6)]
            public byte DeviceIndex;
            [FieldOffset(7)]
            public byte UseChannelMask;
            [FieldOffset(8)]
            public UdpPayload udpPayload;
            [FieldOffset(8)]
            public UdpGetSerialNumberReply updGetSerialNumberReply;
            [FieldOffset(8)]
            public UdpGetStatusReply udpGetStatusReply;
            [FieldOffset(8)]
            public SendIdQuery updSendIdQuery;
            [FieldOffset(8)]
            public SetIpSettingsQuery udpSetIpAddressQuery;
            [FieldOffset(8)]
            public SetPositionQuery udpSetPositionQuery;
            [FieldOffset(8)]
            public SetLimitQuery udpSetLimitQuery;
            [FieldOffset(8)]
            public SetDirectionQuery udpSetDirectionQuery;
            [FieldOffset(8)]
            public UdpGetPoeDebugInfoQuery udpGetPoeDebugInfoQuery;
            [FieldOffset(8)]
            public UdpTestCommandQuery UdpTestCommandQuery;
        }

        /// <summary>
        /// Copies at most 128 bytes from rawData, starting at position, into an unmanaged buffer
        /// and marshals that buffer into a new instance of anyType. For example, a 44-byte packet
        /// at position 0 copies 44 bytes.
        /// </summary>
        public static object RawDeserialize(byte[] rawData, int position, Type anyType)
        {
            const int rawsize = 128;
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            // If position is past the end of rawData the count is negative, which Marshal.Copy
            // rejects with an exception, so callers must catch it.
            Marshal.Copy(rawData, position, buffer, Math.Min(rawData.Length - position, rawsize));
            object retobj = Marshal.PtrToStructure(buffer, anyType);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }

        /// <summary>
        /// Marshals the frame into a freshly allocated unmanaged block of Marshal.SizeOf(WB_MSG)
        /// bytes, then copies that block into a managed array and frees it. The caller sends only
        /// the first Len + 8 bytes of the array.
        /// </summary>
        public static byte[] RawSerializeWBM(WB_MSG item)
        {
            int rawSize = Marshal.SizeOf(typeof(PowerShadeFrame.WB_MSG));
            IntPtr buffer = Marshal.AllocHGlobal(rawSize);
            Marshal.StructureToPtr(item, buffer, true);
            byte[] rawDatas = new byte[rawSize];
            Marshal.Copy(buffer, rawDatas, 0, rawSize);
            Marshal.FreeHGlobal(buffer);
            return rawDatas;
        }
    }
}
