using System;

namespace Sydefen.ComponentUtils.Nanoleaf
{
    /// <summary>
    /// The controller's state as the wrapper last polled it: whether the controller answered, and
    /// its information (null when it did not).
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        public bool connected;
        public ControllerInfoResponse.ControllerInfoResponse info;
    }

    public class ConnectionEventArgs : EventArgs
    {
        public bool Connected;
    }

    public class DebugEventArgs : EventArgs
    {
        public string Message;
    }

    public class WebsocketErrorEventArgs : EventArgs
    {
        public string Message;
    }
}
