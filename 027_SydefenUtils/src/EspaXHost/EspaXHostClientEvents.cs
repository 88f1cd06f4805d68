/*
 * Event argument types carrying data for debug messages, connection changes, and received or sent
 * packets; each one only holds fields.
 */
using System;

using Sydefen.Definitions;
using Sydefen.Definitions.EspaXHost;

namespace Sydefen.Utils.EspaXHost
{
    public class EspaXHostDebugMessageEventArgs : EventArgs
    {
        public string info;
    }
    public class EspaXHostConnectionChangedEventArgs : EventArgs
    {
        public string info;
        public bool ConnectedAndLoggedIn;
    }

    public class EspaXHostPacketRecivedEventArgs : EventArgs
    {
        public uint DatagramNumber;
        public string Xml;
        public PacketTypes PacketType;
    }

    public class EspaXHostPacketSentEventArgs : EventArgs
    {
        public string Xml;
    }
}
