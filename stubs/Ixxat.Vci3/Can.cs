// Plain stand-in for the IXXAT VCI 3 .NET API: the CAN types (bit rates, operating modes, filters, messages,
// channel, control, reader and writer interfaces). CanMessage is a working value type; the interfaces have no
// implementation here, since no card can be opened.
using System;
using System.Threading;

namespace Ixxat.Vci3.Bal.Can
{
    /// <summary>Bit timing registers (BTR0/BTR1) of a CAN bit rate, with the CiA rates.</summary>
    public struct CanBitrate
    {
        public CanBitrate(byte btr0, byte btr1) : this() { Btr0 = btr0; Btr1 = btr1; }

        public byte Btr0 { get; private set; }
        public byte Btr1 { get; private set; }

        public static CanBitrate Cia10KBit { get { return new CanBitrate(0x31, 0x1C); } }
        public static CanBitrate Cia20KBit { get { return new CanBitrate(0x18, 0x1C); } }
        public static CanBitrate Cia50KBit { get { return new CanBitrate(0x09, 0x1C); } }
        public static CanBitrate Cia125KBit { get { return new CanBitrate(0x03, 0x1C); } }
        public static CanBitrate Cia250KBit { get { return new CanBitrate(0x01, 0x1C); } }
        public static CanBitrate Cia500KBit { get { return new CanBitrate(0x00, 0x1C); } }
        public static CanBitrate Cia1000KBit { get { return new CanBitrate(0x00, 0x14); } }

        public override string ToString() { return "BTR0=0x" + Btr0.ToString("X2") + " BTR1=0x" + Btr1.ToString("X2"); }
    }

    [Flags]
    public enum CanOperatingModes : byte
    {
        Undefined = 0x00, Standard = 0x01, Extended = 0x02, ErrFrame = 0x04, ListOnly = 0x08, LowSpeed = 0x10
    }

    public enum CanFilter { Std = 1, Ext = 2 }

    public enum CanMsgFrameType : byte
    {
        Data = 0, Info = 1, Error = 2, Status = 3, Wakeup = 4, TimeOverrun = 5, TimeReset = 6
    }

    public enum CanMsgInfoValue : byte { Start = 1, Stop = 2, Reset = 3 }

    public enum CanMsgError : byte { Stuff = 1, Form = 2, Acknowledge = 3, Bit = 4, Crc = 6, Other = 7 }

    /// <summary>A CAN message: identifier, frame type, flags and up to 8 data bytes.</summary>
    public struct CanMessage
    {
        private byte[] _data;

        public uint TimeStamp { get; set; }
        public uint Identifier { get; set; }
        public CanMsgFrameType FrameType { get; set; }
        public byte DataLength { get; set; }
        public bool ExtendedFrameFormat { get; set; }
        public bool RemoteTransmissionRequest { get; set; }
        public bool SelfReceptionRequest { get; set; }

        public byte this[int index]
        {
            get { return _data == null ? (byte)0 : _data[index]; }
            set
            {
                if (index < 0 || index > 7) throw new IndexOutOfRangeException();
                if (_data == null) _data = new byte[8];
                _data[index] = value;
            }
        }
    }

    public struct CanChannelStatus
    {
        public bool IsActivated { get; set; }
    }

    public interface ICanChannel : IDisposable
    {
        CanChannelStatus ChannelStatus { get; }
        void Initialize(ushort receiveFifoSize, ushort transmitFifoSize, bool exclusive);
        void Activate();
        ICanMessageReader GetMessageReader();
        ICanMessageWriter GetMessageWriter();
    }

    public interface ICanControl : IDisposable
    {
        void InitLine(CanOperatingModes operatingMode, CanBitrate bitrate);
        void StartLine();
        void SetAccFilter(CanFilter select, uint code, uint mask);
    }

    public interface ICanMessageReader : IDisposable
    {
        ushort Threshold { get; set; }
        void AssignEvent(AutoResetEvent autoResetEvent);
        bool ReadMessage(out CanMessage message);
    }

    public interface ICanMessageWriter : IDisposable
    {
        ushort Threshold { get; set; }
        bool SendMessage(CanMessage message);
    }
}
