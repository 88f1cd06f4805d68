/*
 * Defines the Lutron command and operation enums, three event delegates and an internal connection
 * contract. A connection is opened with Open, sends text through SendMessage, raises received,
 * debug and sent events through those delegates, and ends with Close.
 */
using System.Threading;
using System.IO.Ports;
using System.Windows.Controls;

namespace Sydefen.Utils.Lutron
{
    /// <summary>
    /// Output is 0, Device 1 and Monitoring 2, so DEVICE is also 1.
    /// </summary>
    public enum CommandTypes
    {
        Output = 0x00,
        Device = 0x01,
        Monitoring = 0x02,
        /// <summary>The name the Lutron component writes.</summary>
        DEVICE = Device
    }

    public delegate void LutronDebugDelegate(LutronDebugEventArgs Args);
    public delegate void LutronEventDelegate(LutronEventReceivedEventArgs Args);
    public delegate void LutronSentMessagesDelegate(LutronSentMessagesEventArgs Args);


    /// <summary>
    /// Open and SendMessage report failure through an out error string alongside their bool result.
    /// </summary>
    internal interface ILutronConnection
    {
        event LutronEventDelegate OnEventReceived;
        event LutronDebugDelegate OnDebugInfo;
        event LutronSentMessagesDelegate OnMessageSent;

        bool IsConnected();

        bool Open(out string error);
        void Close();

        /// <summary>
        /// addLineFeed decides whether a line feed is appended to the message.
        /// </summary>
        bool SendMessage(string message, bool addLineFeed, out string error);
    }

    /// <summary>
    /// Execute 0, Query 1, Monitor 2, so WRITE is 0 and EXECUTE is 1.
    /// </summary>
    public enum OperationChar
    {
        Execute = 0x0,
        Query,
        Monitor,
        /// <summary>Names the Lutron component writes: WRITE sets a state ('#'), EXECUTE asks for it ('?').</summary>
        WRITE = Execute,
        EXECUTE = Query
    }
}
