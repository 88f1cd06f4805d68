/*
 * Event-argument classes that carry what the IEC 60870-5-104 client reports to its handlers: a
 * command with an optional ASDU and parameter, a debug text, raw bytes with a direction flag,
 * connection status, and ASDUs together with the master connection they came from.
 */
using Sydefen.Definitions;
using Sydefen.Utils;
using lib60870;
using lib60870.CS101;
using lib60870.CS104;
using System;

namespace Sydefen.ComponentUtils.IEC60870
{
    #region EventArgs

    public class CommandEventArgs : EventArgs
    {
        public Commands command;
        public ASDU asdu;
        public object parameter;

        /// <summary>
        /// Only the command is required; asdu and param default to null, so handlers must check
        /// them before use.
        /// </summary>
        public CommandEventArgs(Commands command, ASDU asdu = null, object param = null)
        {
            this.command = command;
            this.asdu = asdu;
            this.parameter = param;
        }
    }

    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verbose;
    }

    public class RawDataEventArgs : EventArgs
    {
        public byte[] data;
        public bool recived = true;

        public RawDataEventArgs(byte[] data, bool recived = true)
        {
            this.data = data;
            this.recived = recived;
        }
    }

    public class ConnectionEventArgs : EventArgs
    {
        public bool? ConnectionInitialized;
        public bool? CommunicationOk;
        public string Reason = "";
    }

    public class AsduEventArgs : EventArgs 
    { 
        public ASDU asdu;
        public IMasterConnection conenction;
    }
    public class ReadEventArgs : EventArgs
    {
        public ASDU asdu;
        public IMasterConnection conenction;
        public int ioa;
    }
    #endregion
}
