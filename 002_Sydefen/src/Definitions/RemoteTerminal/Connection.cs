using System;

namespace Sydefen.Definitions.RemoteTerminal
{
    /// <summary>
    /// The Telnet server the remote terminal component logs in to; without a user name no login
    /// is made.
    /// </summary>
    [Serializable]
    public class Connection : ICloneable
    {
        public string Host = string.Empty;
        public ushort Port = 23;
        public string UserName = string.Empty;
        public string Password = string.Empty;

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Host + ":" + Port;
        }
    }
}
