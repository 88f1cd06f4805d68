/*
 * Declares the Keba event delegates, one for each event args type: connection state, debug
 * messages, generic messages, reports 1, 2 and 3, and report history.
 */
using System.Net.Sockets;
using Sydefen.Resources;

namespace Sydefen.Utils.Keba
{
    public delegate void KebaConnectionStateReceivedDelegate(KebaConnectionStateReceivedEventArgs Args);
    public delegate void KebaDebugMessageReceivedDelegate(KebaDebugMessageReceivedEventArgs Args);
    public delegate void KebaMessageReceivedDelegate(KebaMessageReceivedEventArgs Args);
    /// <summary>
    /// Reports 1, 2 and 3 each have their own delegate and args type.
    /// </summary>
    public delegate void KebaReport1ReceivedDelegate(KebaReport1ReceivedEventArgs Args);
    public delegate void KebaReport2ReceivedDelegate(KebaReport2ReceivedEventArgs Args);
    public delegate void KebaReport3ReceivedDelegate(KebaReport3ReceivedEventArgs Args);
    public delegate void KebaReportHistoryReceivedDelegate(KebaReportHistoryReceivedEventArgs Args);
}
