/*
 * Declares the four event delegates for the ESPA-X host: connection changes, debug messages,
 * received packets and sent packets.
 */
using Sydefen.Definitions.EspaXHost;

namespace Sydefen.Utils.EspaXHost
{
    public delegate void EspaXHostConnectionChangedEventDelegate(EspaXHostConnectionChangedEventArgs Args);
    public delegate void EspaXHostDebugMessageEventDelegate(EspaXHostDebugMessageEventArgs Args);
    public delegate void EspaXHostPacketRecivedEventDelegate(EspaXHostPacketRecivedEventArgs Args);
    public delegate void EspaXHostPacketSentEventDelegate(EspaXHostPacketSentEventArgs Args);
}
