/*
 * Event argument types that carry a location plus a text payload: a websocket error, a debug
 * message with a verbose flag, or a received websocket message.
 */
using System;

namespace Sydefen.ComponentUtils.GardenaNew
{
    public class WebsocketErrorEventArgs : EventArgs
    {
        public string location;
        public string error;
    }

    public class DebugEventArgs : EventArgs
    {
        public string location;
        public string message;
        /// <summary>
        /// Set to mark a debug message as verbose output.
        /// </summary>
        public bool verbose;
    }

   

    public class WebSocketMessageEventArgs : EventArgs
    {
        public string location;
        public string message;                
    }


}
