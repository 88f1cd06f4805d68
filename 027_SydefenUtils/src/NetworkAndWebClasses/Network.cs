/*
 * Defines Telnet negotiation constants and the UDP receiver event delegates for debug messages,
 * listening state and received messages.
 */
namespace Sydefen.Utils.NetworkAndWebClasses
{
    /// <summary>
    /// In Telnet, option 3 is Suppress Go Ahead.
    /// </summary>
    internal enum Options
    {
        SGA = 3
    }

    public delegate void UdpReceiverDebugMessageReceivedDelegate(UdpReceiverDebugMessageReceivedEventArgs Args);
    public delegate void UdpReceiverListeningStateReceivedDelegate(UdpReceiverListeningStateReceivedEventArgs Args);
    public delegate void UdpReceiverMessageReceivedDelegate(UdpReceiverMessageReceivedEventArgs Args);

    /// <summary>
    /// These are the Telnet command bytes; IAC (255) introduces each command, and WILL, WONT, DO
    /// and DONT are followed by an option byte such as SGA.
    /// </summary>
    internal enum Verbs
    {
        WILL = 251,
        WONT = 252,
        DO = 253,
        DONT = 254,
        IAC = 255
    }
}
