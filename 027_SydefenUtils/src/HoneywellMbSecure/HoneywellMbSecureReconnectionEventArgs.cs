using System;

namespace Sydefen.Utils.HoneywellMbSecure
{
    /// <summary>
    /// this class handles the event that is received when the connection to the ISOM server must be reedstablished
    /// this is usefull in cases, where the user wishes to handle the login/reconnect from his own code
    /// </summary>
    public class HoneywellMbSecureReconnectionEventArgs : EventArgs
    {

    }
}
