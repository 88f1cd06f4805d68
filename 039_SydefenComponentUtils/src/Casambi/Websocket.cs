/*
 * Event payloads for the websocket client: an error text, a debug message with a verbose flag, and
 * a received message together with its parsed object.
 */
using System;
using System.Net.Http;
using Sydefen.Utils;
using WebSocketSharp;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentUtils.Casambi
{
    public class WebsocketErrorEventArgs : EventArgs
    {
        public string error;
    }

    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }

    public class WebSocketMessageEventArgs : EventArgs
    {
        public string message;
        public object eventObject;
    }



}
