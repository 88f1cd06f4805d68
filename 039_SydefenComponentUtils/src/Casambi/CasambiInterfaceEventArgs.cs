/*
 * Event payloads for connection state changes; the websocket variant also carries a map from
 * integer keys to strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentUtils.Casambi
{

    public class ConnectionEventArgs : EventArgs
    {
        public bool Connected;
    }


    public class WebsocketConnectionEventArgs : EventArgs
    {
        public bool Connected;
        public Dictionary<int, string> wireNumbers;
    }
}
