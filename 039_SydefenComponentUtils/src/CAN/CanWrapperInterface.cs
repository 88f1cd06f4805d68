using System;

namespace Sydefen.ComponentUtils.CAN
{
    public enum CanBaudRates
    {
        Baud10K,
        Baud20K,
        Baud50K,
        Baud125K,
        Baud250K,
        Baud500K,
        Baud1M
    }

    /// <summary>
    /// Values follow the VCI frame type numbers, which the receive thread casts directly.
    /// </summary>
    public enum MsgFrameType
    {
        DataLengthCode0 = 0,   // 2.0 data frame

        Info = 1,     // information message
        Error = 2,    // error message

        // The CAN component names the frame types so; the time overrun is the VCI number, remote
        // request and ISO frames are not VCI frame types.
        MSG_TYPE_DATA = DataLengthCode0,
        MSG_TYPE_INFO = Info,
        MSG_TYPE_ERROR = Error,
        MF_TIMER_OVERRUN = 5,
        MSG_TYPE_RTR_STANDARD = 0x10,
        MSG_TYPE_RTR_EXTENDED = 0x11,
        MSG_TYPE_ISO_DATA = 0x12,
    }

    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }

    public class CanMessageReceiveArgs : EventArgs
    {
        /// <summary>
        /// Never set by the receive thread, so it stays 0.
        /// </summary>
        public int Error;
        public UInt32 TimeStamp;                // time stamp
        public UInt32 Identifier;               // message identifier
        public MsgFrameType FrameType;          // frame type

        public byte[] Data;
    }

    public delegate void DebugEventDelegate(DebugEventArgs evt);

    public interface CanWrapperInterface
    {        
        event EventHandler OnCanMessage;

        event DebugEventDelegate OnDebug;

        /// <summary>
        /// serialno must be the serial without the "(index)" suffix that GetAllDevices adds.
        /// </summary>
        bool Init(string serialno, byte channel, bool extendedFrameFormat, CanBaudRates baudRate, out string message);
        bool ChannelStateOk();

        void Close();

        void SendMessage(uint id, byte[] data);

        void RequestMessage(uint id);
    }
}
