/*
 * Declares the contract a CAN wrapper fulfils: initialise a device channel with a frame format and
 * a baud rate, report channel state, send and request messages by identifier, and close. It also
 * declares the frame-type and baud-rate enumerations and the debug delegate.
 */
namespace Sydefen.ComponentUtils.CAN
{
    using Sydefen.Definitions;
    using Sydefen.Utils;
    using System;

    public delegate void DebugEventDelegate(DebugEventArgs Args);

    public enum MsgFrameType
    {
        Data = 0,
        Info = 1,
        Error = 2,
        Status = 3,
        Wakeup = 4,
        TimeOverrun = 5,
        TimeReset = 6,
    }
    public interface CanWrapperInterface
    {
        bool Init(string device, byte channel, bool extendedFrameFormat, CanBaudRates baudRate, out string message);
        void Close();
        bool ChannelStateOk();
        void SendMessage(uint id, byte[] data);
        void RequestMessage(uint id);

        event EventHandler OnCanMessage;
        event DebugEventDelegate OnDebug;
    }
    public enum CanBaudRates
    {
            Baud10K,
            Baud20K,
            Baud50K,
            Baud125K,
            Baud250K,
            Baud500K,
            Baud1M,
    }
}
